/// <summary>
/// The action a tree node runs: activated once, processed each frame while its node is active.
/// </summary>
public interface IActionNode
{
	void Activate();

	void FakeActivate();

	void Process();

	void Terminate();

	void UseExternals();

	void SetVisible(bool visible);
}
