using System.Collections.Generic;

/// <summary>
/// A node of a mission script tree: it activates its action once all its incoming edges have
/// notified it. The Fake members follow a dry run on a copy of the state.
/// </summary>
public interface ITreeNode
{
	IActionNode GetActionNode();

	List<ITreeEdge> GetChildEdges();

	bool IsActive();

	void SetActive(bool value);

	bool WasTraversed();

	void SetTraversed(bool value);

	void ChangeLeftNotifies(int diff);

	void Notify();

	void Terminate();

	void CopyContext();

	void FakeNotify();

	bool IsFakeActive();

	void SetFakeActive(bool value);
}
