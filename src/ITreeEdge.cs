/// <summary>
/// An edge of a mission script tree: when its condition holds it notifies its target node once.
/// </summary>
public interface ITreeEdge
{
	ITreeNode GetTargetNode();

	IActionCondition GetTargetNodeCondition();

	void CheckCondition();

	void ResetNotifiedTarget();

	void CopyContext();

	void FakeCheckCondition();
}
