/*
 * Node of a gameplay tree that becomes active once it has received _leftNotifies notifications,
 * then activates its action node. Terminate clears the active flag and restores the count captured
 * in Awake. A parallel count and active flag, seeded by CopyContext, let FakeNotify and
 * FakeActivate run without touching the real state. Child edges live in a serialized list with a
 * lazily built ITreeEdge view.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameplayNode : GameplayElement, ITreeNode
{
	public int _leftNotifies;
	private int _savedLeftNotifies;
	public bool _active = false;
	public MonoBehaviour _actionNode;
	public List<GameplayEdge> _childEdges = new List<GameplayEdge>();

	/// <summary>
	/// This is rebuilt by GetChildEdges after AddChild or RemoveChild clears it.
	/// </summary>
	private List<ITreeEdge> _cashedChildren = null;
	public IActionNode GetActionNode()
	{
		if (_actionNode != null && (_actionNode as IActionNode) == null)
		{
			_actionNode = _actionNode.GetComponent(typeof(IActionNode)) as MonoBehaviour;
		}
		return _actionNode != null ? _actionNode as IActionNode : null;
	}

	public List<ITreeEdge> GetChildEdges()
	{
		if (_cashedChildren == null)
		{
			_cashedChildren = _childEdges.ConvertAll<ITreeEdge>(x => x);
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

	private bool _wasTraversed;
	public bool WasTraversed()
	{
		return _wasTraversed;
	}

	public void SetTraversed(bool value)
	{
		_wasTraversed = value;
	}

	public void Awake()
	{
		// This keeps the inspector value so that Terminate can restore it after a run.
		_savedLeftNotifies = _leftNotifies;
	}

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

	public void AddChild(GameplayEdge edge)
	{
		// Duplicate edges are ignored, so each edge appears at most once.
		if (!_childEdges.Contains(edge))
		{
			_childEdges.Add(edge);
			_cashedChildren = null;
		}
	}

	public void RemoveChild(GameplayEdge edge)
	{
		_childEdges.Remove(edge);
		_cashedChildren = null;
	}

	public void ClearEmptyChildren()
	{
		_childEdges.RemoveAll(x => x == null);
	}

	public bool IsInChildren(GameplayEdge edge)
	{
		return _childEdges.Contains(edge);
	}

	public void Terminate()
	{
		_active = false;
		_leftNotifies = _savedLeftNotifies;
	}

	public void Notify()
	{
		// Example: starting at 2, the first call leaves 1 and does nothing, and the second reaches
		// 0, sets _active and activates the action node. A count already at 0 or below activates
		// on the first call, and every later call activates again.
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

	public void FakeNotify()
	{
		// This mirrors Notify on the copied count, so a fake pass never changes _leftNotifies or
		// _active.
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

	private int _leftNotifiesCopy;
	private bool _activeCopy;

	public void CopyContext()
	{
		_activeCopy = _active;
		_leftNotifiesCopy = _leftNotifies;
	}

	void OnDrawGizmos()
	{
		// The integer part of time×10 changes parity every 0.1 s, so an active node's cube blinks
		// five times per second.
		if (_active && (int)(Time.realtimeSinceStartup * 10) % 2 == 0 )
		{
			Gizmos.color = new Color(0.4f, 1f, 0.4f);
			Gizmos.DrawCube(transform.position, new Vector3(1.2f, 0.5f, 1.2f));
		}
	}

	public override void WillBeDestroyed()
	{
		base.WillBeDestroyed();

		if (Application.isEditor && RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			// In the editor with the switch set, this removes the child edges and the owner point
			// of each GameplayRefBind under the parent that targets this node. Destruction is
			// deferred by a frame.
			foreach (GameplayEdge edge in _childEdges)
			{
				edge.WillBeDestroyed();
				DestroyLater(edge.gameObject);
			}
			List<GameplayRefBind> refBinds = TreeUtils.GetChildComponents<GameplayRefBind>(transform.parent.gameObject);
			foreach (GameplayRefBind refBind in refBinds)
			{
				if (refBind.GetTargetNode() == this)
				{
					refBind.GetOwnerPoint().WillBeDestroyed();
					DestroyLater(refBind.GetOwnerPoint().gameObject);
				}
			}
		}
	}
}
