/// <summary>
/// A mission script tree: launched from its root, processed each frame, terminated at the end.
/// </summary>
public interface IActionTree
{
	ITreeNode GetRootNode();

	void SetRootNode(ITreeNode node);

	void Launch();

	void Process();

	void Terminate();

	void UseExternals();

	void SetVisible(bool visible);
}
