/// <summary>
/// The condition of a tree edge: FirstCheck once, then Check each frame until it holds.
/// </summary>
public interface IActionCondition
{
	void FirstCheck();

	bool Check();

	void Terminate();

	void UseExternals();

	void SetVisible(bool visible);
}

/// <summary>
/// A condition that watches the action of its edge's owner node.
/// </summary>
public interface IActionCondition<T> where T : IActionNode
{
	void Init(T node);

	T GetNode();
}
