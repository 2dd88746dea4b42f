/*
 * Serializable node of a converted tree that activates after a counted number of notifications.
 * Its child edges are indices into the creator's _screenplayEdges and are resolved lazily into a
 * cached list. Notify and Terminate act on the real counters, while FakeNotify works on copies
 * that CopyContext fills, so a trial run leaves the real state unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ScreenplayNode : ScreenplayElement, ITreeNode
{
	public List<int> _childEdges = new List<int>();

	public int _leftNotifies;

	private int _savedLeftNotifies;

	public bool _active;

	public MonoBehaviour _actionNode;

	/// <summary>
	/// Rebuilt on the next GetChildEdges call after AddChild or RemoveChild resets it.
	/// </summary>
	private List<ITreeEdge> _cashedChildren;

	private bool _wasTraversed;

	private int _savedLeftNotifiesCopy;

	private int _leftNotifiesCopy;

	private bool _activeCopy;

	public IActionNode GetActionNode()
	{
		if (_actionNode && !(_actionNode is IActionNode))
		{
			_actionNode = (MonoBehaviour)_actionNode.GetComponent(typeof(IActionNode));
		}
		return (_actionNode == null) ? null : (_actionNode as IActionNode);
	}

	public List<ITreeEdge> GetChildEdges()
	{
		if (_cashedChildren == null)
		{
			_cashedChildren = _childEdges.ConvertAll<ITreeEdge>((int x) => creator._screenplayEdges[x]);
		}
		return _cashedChildren;
	}

	public bool IsActive()
	{
		return _active;
	}

	public void SetActive(bool value)
	{
		_active = value;
	}

	public bool WasTraversed()
	{
		return _wasTraversed;
	}

	public void SetTraversed(bool value)
	{
		_wasTraversed = value;
	}

	/// <summary>
	/// Negative counts become 0; with a max of 3, a count of 5 becomes 3.
	/// </summary>
	public void ClampLeftNotifies(int max)
	{
		_leftNotifies = Mathf.Clamp(_leftNotifies, 0, max);
	}

	public void ChangeLeftNotifies(int diff)
	{
		_leftNotifies += diff;
	}

	public void SetActionNode(IActionNode actionNode)
	{
		_actionNode = (MonoBehaviour)actionNode;
	}

	public void AddChild(ScreenplayEdge edge)
	{
		// An edge not in the creator's list maps to -1, which ClearEmptyChildren removes later.
		if (!_childEdges.Contains(creator._screenplayEdges.IndexOf(edge)))
		{
			_childEdges.Add(creator._screenplayEdges.IndexOf(edge));
			_cashedChildren = null;
		}
	}

	public void RemoveChild(ScreenplayEdge edge)
	{
		_childEdges.Remove(creator._screenplayEdges.IndexOf(edge));
		_cashedChildren = null;
	}

	public void ClearEmptyChildren()
	{
		_childEdges.RemoveAll((int x) => x == -1);
	}

	public bool IsInChildren(ScreenplayEdge edge)
	{
		return _childEdges.Contains(creator._screenplayEdges.IndexOf(edge));
	}

	public void Terminate()
	{
		_active = false;
		// Restores the count it had before its first notification, so the node can be triggered
		// again; a node never notified keeps its count.
		_leftNotifies = Mathf.Max(_leftNotifies, _savedLeftNotifies);
	}

	public void Notify()
	{
		// Trace: with a count of 2, the first Notify saves 2 and leaves 1; the second reaches 0,
		// marks the node active and calls Activate.
		if (_savedLeftNotifies < _leftNotifies)
		{
			_savedLeftNotifies = _leftNotifies;
		}
		_leftNotifies--;
		if (_leftNotifies <= 0)
		{
			_active = true;
			if (GetActionNode() != null)
			{
				GetActionNode().Activate();
			}
		}
	}

	/// <summary>
	/// Mirrors Notify on the copied counters and calls FakeActivate instead of Activate.
	/// </summary>
	public void FakeNotify()
	{
		if (_savedLeftNotifiesCopy < _leftNotifiesCopy)
		{
			_savedLeftNotifiesCopy = _leftNotifiesCopy;
		}
		_leftNotifiesCopy--;
		if (_leftNotifiesCopy <= 0)
		{
			_activeCopy = true;
			if (GetActionNode() != null)
			{
				GetActionNode().FakeActivate();
			}
		}
	}

	public bool IsFakeActive()
	{
		return _activeCopy;
	}

	public void SetFakeActive(bool value)
	{
		_activeCopy = value;
	}

	/// <summary>
	/// Snapshots the real state into the copies before a fake run.
	/// </summary>
	public void CopyContext()
	{
		_savedLeftNotifiesCopy = _savedLeftNotifies;
		_leftNotifiesCopy = _leftNotifies;
		_activeCopy = _active;
	}
}
