/*
 * Serializable edge of a converted tree. It keeps its owner and target as indices into the
 * creator's _screenplayNodes, with -1 for none, plus a reference to its condition component.
 * CheckCondition notifies the target node once the condition passes, and FakeCheckCondition does
 * the same on a separate set of flags that CopyContext fills from the real ones.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ScreenplayEdge : ScreenplayElement, ITreeEdge
{
	public MonoBehaviour _targetNodeCondition;

	public int _ownerNode = -1;

	public int _targetNode = -1;

	private bool _hasNotifiedTarget;

	private bool _wasCheck;

	private bool _wasCheckCopy;

	private bool _hasNotifiedTargetCopy;

	/// <summary>
	/// When the stored component is not itself a condition, it is swapped once for a sibling
	/// component that is.
	/// </summary>
	public IActionCondition GetTargetNodeCondition()
	{
		if (_targetNodeCondition && !(_targetNodeCondition is IActionCondition))
		{
			_targetNodeCondition = (MonoBehaviour)_targetNodeCondition.GetComponent(typeof(IActionCondition));
		}
		return (_targetNodeCondition == null) ? null : (_targetNodeCondition as IActionCondition);
	}

	public void SetTargetNode(ScreenplayNode targetNode)
	{
		// With this flag set, one pending notification moves from the old target to the new one.
		if (RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			if (GetTargetNode() != null)
			{
				GetTargetNode().ChangeLeftNotifies(-1);
			}
			if (targetNode != null)
			{
				targetNode.ChangeLeftNotifies(1);
			}
			else
			{
				Debug.LogWarning("null target node was set to edge");
			}
		}
		// A node not in the list gives -1, the same as having no target.
		_targetNode = creator._screenplayNodes.IndexOf(targetNode);
	}

	public void SetOwnerNode(ScreenplayNode ownerNode)
	{
		_ownerNode = creator._screenplayNodes.IndexOf(ownerNode);
	}

	public ScreenplayNode GetOwnerNode()
	{
		return (_ownerNode != -1) ? creator._screenplayNodes[_ownerNode] : null;
	}

	public ITreeNode GetTargetNode()
	{
		return (_targetNode != -1) ? creator._screenplayNodes[_targetNode] : null;
	}

	public void SetOwnerNodeAndCondition(ScreenplayNode ownerNode, IActionCondition condition)
	{
		_ownerNode = creator._screenplayNodes.IndexOf(ownerNode);
		_targetNodeCondition = (MonoBehaviour)condition;
	}

	public void SetCondition(IActionCondition condition)
	{
		_targetNodeCondition = (MonoBehaviour)condition;
	}

	public void CheckCondition()
	{
		// FirstCheck runs once per reset. After that, the target is notified at most once, when it
		// is inactive and the condition is missing or passes. A target must be set, since
		// GetTargetNode is used without a null check.
		if (!_wasCheck)
		{
			if (GetTargetNodeCondition() != null)
			{
				GetTargetNodeCondition().FirstCheck();
			}
			_wasCheck = true;
		}
		if (!_hasNotifiedTarget && !GetTargetNode().IsActive() && (GetTargetNodeCondition() == null || GetTargetNodeCondition().Check()))
		{
			_hasNotifiedTarget = true;
			GetTargetNode().Notify();
		}
	}

	public void FakeCheckCondition()
	{
		if (!_wasCheckCopy)
		{
			if (GetTargetNodeCondition() != null)
			{
				GetTargetNodeCondition().FirstCheck();
			}
			_wasCheckCopy = true;
		}
		if (!_hasNotifiedTargetCopy && !GetTargetNode().IsFakeActive() && (GetTargetNodeCondition() == null || GetTargetNodeCondition().Check()))
		{
			_hasNotifiedTargetCopy = true;
			GetTargetNode().FakeNotify();
		}
	}

	public void CopyContext()
	{
		_wasCheckCopy = _wasCheck;
		_hasNotifiedTargetCopy = _hasNotifiedTarget;
	}

	/// <summary>
	/// Re-arms only the real flags; the copies are set again by CopyContext.
	/// </summary>
	public void ResetNotifiedTarget()
	{
		_hasNotifiedTarget = false;
		_wasCheck = false;
	}

	private void OnDestroy()
	{
		if (GetTargetNode() != null && RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			GetTargetNode().ChangeLeftNotifies(-1);
		}
		if (GetOwnerNode() != null && RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			GetOwnerNode().RemoveChild(this);
		}
	}
}
