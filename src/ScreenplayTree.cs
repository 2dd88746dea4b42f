using System;

/// <summary>
/// A flattened mission script tree: its root is an index into the creator's nodes, and it runs as
/// the GameplayTree it was made from.
/// </summary>
[Serializable]
public class ScreenplayTree : ScreenplayElement, IActionTree
{
	public int _rootNode = -1;

	private bool _bActive;

	public ITreeNode GetRootNode()
	{
		return _rootNode != -1 ? creator._screenplayNodes[_rootNode] : null;
	}

	public void SetRootNode(ITreeNode node)
	{
		_rootNode = creator._screenplayNodes.IndexOf(node as ScreenplayNode);
	}

	public void Launch()
	{
		TreeUtils.Traverse(GetRootNode(), n => n.SetActive(false), null, null, null, false);
		GetRootNode().Notify();
		_bActive = true;
	}

	public void Process()
	{
		if (_bActive)
		{
			TreeUtils.Traverse(GetRootNode(), null, a => a.Process(), e => e.CheckCondition(), null, true);
		}
	}

	public void Terminate()
	{
		TreeUtils.Traverse(GetRootNode(), n => n.Terminate(), a => a.Terminate(), null, c => c.Terminate(), true);
		_bActive = false;
	}

	public void UseExternals()
	{
		TreeUtils.Traverse(GetRootNode(), null, a => a.UseExternals(), null, c => c.UseExternals(), false);
	}

	public void SetVisible(bool visible)
	{
		TreeUtils.Traverse(GetRootNode(), null, a => a.SetVisible(visible), null, c => c.SetVisible(visible), false);
	}
}
