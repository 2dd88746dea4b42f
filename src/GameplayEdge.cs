/*
 * Edge of a gameplay tree from an owner node to a target node, optionally guarded by a condition
 * component. CheckCondition calls the condition's FirstCheck once, then notifies the target at
 * most once, while the target is inactive and the condition passes or is absent.
 * FakeCheckCondition does the same on a separate set of flags seeded by CopyContext, calling
 * FakeNotify instead. When RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs is set,
 * changing or destroying the target adjusts the target's pending notification count, and
 * destroying the edge unlinks it from its owner.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GameplayEdge : GameplayElement, ITreeEdge
{
	public GameplayNode _ownerNode;
	public GameplayNode _targetNode;
	public MonoBehaviour _targetNodeCondition;

	/// <summary>
	/// The stored component may be any MonoBehaviour. If it does not implement IActionCondition, it
	/// is replaced by the IActionCondition component on the same GameObject, or by null if that
	/// component is missing or is not a MonoBehaviour.
	/// </summary>
	public IActionCondition GetTargetNodeCondition()
	{
		if (_targetNodeCondition != null && (_targetNodeCondition as IActionCondition) == null)
		{
			_targetNodeCondition = _targetNodeCondition.GetComponent(typeof(IActionCondition)) as MonoBehaviour;
		}
		return _targetNodeCondition != null ? _targetNodeCondition as IActionCondition : null;
	}

	public void SetTargetNode(GameplayNode targetNode)
	{
		if (RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			// Moves one expected notification from the old target to the new one. This keeps each
			// target's _leftNotifies in step with the edges that point at it.
			if (GetTargetNode() != null)
			{
				GetTargetNode().ChangeLeftNotifies(-1);
			}
			if (targetNode)
			{
				targetNode.ChangeLeftNotifies(1);
			}
			else
			{
				Debug.LogWarning("null target node was set to " + name);
			}
		}
		_targetNode = targetNode;
	}

	public void SetOwnerNode(GameplayNode ownerNode)
	{
		_ownerNode = ownerNode;
	}

	public GameplayNode GetOwnerNode()
	{
		return _ownerNode;
	}

	public ITreeNode GetTargetNode()
	{
		return _targetNode;
	}

	public void SetOwnerNodeAndCondition(GameplayNode ownerNode, IActionCondition condition)
	{
		_ownerNode = ownerNode;
		// The condition must be a MonoBehaviour or null, because any other implementer makes this
		// cast throw.
		_targetNodeCondition = (MonoBehaviour)condition;
	}

	public void SetCondition(IActionCondition condition)
	{
		_targetNodeCondition = (MonoBehaviour)condition;
	}

	/// <summary>
	/// _hasNotifiedTarget stops a second notification until ResetNotifiedTarget runs, and _wasCheck
	/// limits FirstCheck to the first call.
	/// </summary>
	private bool _hasNotifiedTarget = false;
	private bool _wasCheck = false;

	public void CheckCondition()
	{
		if (!_wasCheck)
		{
			if (GetTargetNodeCondition() != null)
			{
				GetTargetNodeCondition().FirstCheck();
			}
			_wasCheck = true;
		}

		// _targetNode must be assigned here. An already active target is skipped without setting
		// the flag, so it can still be notified on a later call once it is inactive.
		if (!_hasNotifiedTarget && !_targetNode.IsActive())
		{
			if (GetTargetNodeCondition() == null || GetTargetNodeCondition().Check())
			{
				_hasNotifiedTarget = true;
				_targetNode.Notify();
			}
		}
	}

	/// <summary>
	/// These are the fake-pass counterparts of the two flags above. They are copied from the real
	/// flags by CopyContext and cleared by nothing else.
	/// </summary>
	private bool _wasCheckCopy = false;
	private bool _hasNotifiedTargetCopy = false;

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

		// This reads the target through GetTargetNode, so it needs the ITreeNode fake state rather
		// than the real active flag.
		if (!_hasNotifiedTargetCopy && !GetTargetNode().IsFakeActive())
		{
			if (GetTargetNodeCondition() == null || GetTargetNodeCondition().Check())
			{
				_hasNotifiedTargetCopy = true;
				GetTargetNode().FakeNotify();
			}
		}
	}

	public void CopyContext()
	{
		_wasCheckCopy = _wasCheck;
		_hasNotifiedTargetCopy = _hasNotifiedTarget;
	}

	public void ResetNotifiedTarget()
	{
		_hasNotifiedTarget = false;
		_wasCheck = false;
	}

	void OnDestroy()
	{
		// This undoes the +1 that SetTargetNode added to the target.
		if (_targetNode && RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			_targetNode.ChangeLeftNotifies(-1);
		}
		
		if (_ownerNode && RefsGameplayTreeCreator.DestroyStraitRefsOnDestroyGamplayRefs)
		{
			_ownerNode.RemoveChild(this);
		}
	}

	void OnDrawGizmos()
	{
		// An edge with a condition is drawn only if it is a Cond_Base that reports itself visible.
		if (_targetNodeCondition != null && ((_targetNodeCondition as Cond_Base) == null || !(_targetNodeCondition as Cond_Base).IsVisible()))
		{
			return;
		}
		// Half-angle of the arrowhead, in degrees.
		float angle = 10;
		// A condition without a target draws only the owner-to-condition segment.
		if (_ownerNode != null && _targetNode == null && _targetNodeCondition != null)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(_ownerNode.transform.position, _targetNodeCondition.transform.position);
		}

		if (_ownerNode != null && _targetNode != null && _targetNodeCondition == null)
		{
			// The edge object is moved to the midpoint of its two nodes, so the sphere marks the
			// centre of the link.
			transform.position = (_ownerNode.transform.position + _targetNode.transform.position) / 2;
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(_ownerNode.transform.position, _targetNode.transform.position);
		
			Gizmos.DrawSphere(transform.position, 0.3f);
		}
		else if (_ownerNode != null && _targetNode != null && _targetNodeCondition != null)
		{
			// a and b are unit directions scaled by the zoom. Offsetting line ends by half of them
			// keeps the lines from running into the node centres.
			Vector3 a = (_targetNodeCondition.transform.position - _targetNode.transform.position).normalized * TreeVisuals.Instance.zoom;
			Vector3 b = (_ownerNode.transform.position - _targetNodeCondition.transform.position).normalized * TreeVisuals.Instance.zoom;

			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(_ownerNode.transform.position - b / 2, _targetNodeCondition.transform.position);
			Gizmos.DrawLine(_targetNodeCondition.transform.position, _targetNode.transform.position + a / 2);

			//TERRIBLE WAY TO DRAW AN ARROW
			Quaternion rotateRight = Quaternion.AngleAxis(angle, Vector3.up);
			Quaternion rotateLeft = Quaternion.AngleAxis(-angle, Vector3.up);
			// Two strokes from the shortened end, rotated by plus and minus angle about the up
			// axis, form the arrowhead.
			Gizmos.DrawLine(_targetNode.transform.position + a / 2, _targetNode.transform.position + rotateRight * a);
			Gizmos.DrawLine(_targetNode.transform.position + a / 2, _targetNode.transform.position + rotateLeft * a);
		}
	}
}
