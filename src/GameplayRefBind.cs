using UnityEngine;

/// <summary>
/// Joins a ref (its dummy or variable) to the tree element that uses it.
/// </summary>
public class GameplayRefBind : GameplayElement
{
	public GameplayRef _ownerPoint;
	public GameplayElement _targetNode;

	[HideInInspector]
	public bool Visible = true;

	public GameplayRef GetOwnerPoint()
	{
		return _ownerPoint;
	}

	public GameplayElement GetTargetNode()
	{
		return _targetNode;
	}

	public void SetOwnerAndTarget(GameplayRef ownerPoint, GameplayElement targetNode)
	{
		_ownerPoint = ownerPoint;
		_targetNode = targetNode;
	}
}
