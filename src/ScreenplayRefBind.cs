/*
 * Holds a bind's data, linking an owner ScreenplayRef to a target ScreenplayElement, with a
 * visibility flag hidden from the inspector.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenplayRefBind : ScreenplayElement
{
	public ScreenplayRef _ownerPoint;
	public ScreenplayElement _targetNode;
	
	[HideInInspector]
	public bool Visible = true;
	
	public ScreenplayRef GetOwnerPoint() {return _ownerPoint;}
	public ScreenplayElement GetTargetNode() {return _targetNode;}
	
	public void SetOwnerAndTarget(ScreenplayRef ownerPoint, ScreenplayElement targetNode, Vector3 targetNodeOffset)
	{
		_ownerPoint = ownerPoint;
		_targetNode = targetNode;
	}
}
