/*
 * Runs a gameplay tree from its root node by passing callbacks to TreeUtils.Traverse. Launch
 * clears the active flags and notifies the root. Process, which does nothing before Launch, runs
 * the action nodes and checks the edge conditions on each call. Terminate resets the nodes, action
 * nodes and conditions, and clears the tree's active flag.
 */
using UnityEngine;

[System.Serializable]
public class GameplayTree : GameplayElement, IActionTree
{
	public GameplayNode _rootNode;

	private bool _bActive;
	public bool IsActive
	{
		get { return _bActive; }
	}

	public void Launch()
	{
		// Active flags left from an earlier run are cleared before the root is notified.
		TreeUtils.Traverse(_rootNode,
			n => n.SetActive(false),
			null,
			null,
			null,
			false);
		// The root then counts down like any other node, so it activates only if its _leftNotifies
		// reaches 0.
		_rootNode.Notify();
		_bActive = true;
	}

	public void UseExternals()
	{
		TreeUtils.Traverse(_rootNode,
			null, 
			a => a.UseExternals(),
			null,
			c => c.UseExternals(),
			false);
	}

	public void Process()
	{
		if (!_bActive)
		{
			return;
		}
		TreeUtils.Traverse(_rootNode,
			null,
			a => a.Process(),
			e => e.CheckCondition(),
			null,
			true);
	}

	public void Terminate()
	{
		TreeUtils.Traverse(_rootNode,
			n => n.Terminate(),
			a => a.Terminate(),
			null,
			c => c.Terminate(),
			true);
		_bActive = false;
	}

	public void SetVisible(bool visible)
	{
		TreeUtils.Traverse(_rootNode,
			null,
			a => a.SetVisible(visible),
			null,
			c => c.SetVisible(visible),
			false);
	}

	public void TraverseNodes(System.Action<IActionNode> anodeFunc)
	{
		TreeUtils.Traverse(_rootNode,
			null,
			a => anodeFunc(a),
			null,
			null,
			false);
	}

	public void TraverseConditions(System.Action<IActionCondition> condFunc)
	{
		TreeUtils.Traverse(_rootNode,
			null,
			null,
			null,
			c => condFunc(c),
			false);
	}

	public ITreeNode GetRootNode()
	{
		return _rootNode;
	}

	public void SetRootNode(ITreeNode gameplayNode)
	{
		_rootNode = gameplayNode as GameplayNode;
	}
}
