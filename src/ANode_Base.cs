/*
 * Default action node that keeps real and fake activation in separate flags. Activate calls
 * UseExternals before setting its flag, and CopyContext overwrites the fake flag with the real one
 * so a fake pass starts from the current real state.
 */
using UnityEngine;

public class ANode_Base : Element_Base, IActionNode
{
	private bool _isFakeActivated = false;
	public bool IsFakeActivated()
	{
		return _isFakeActivated;
	}

	public virtual void FakeActivate()
	{
		_isFakeActivated = true;
	}

	private bool _isActivated = false;
	public bool IsActivated()
	{
		return _isActivated;
	}

	public virtual void Activate()
	{
		UseExternals();
		_isActivated = true;
	}

	public virtual void Process()
	{}

	public virtual void Terminate()
	{}

	public static new string GetName()
	{
		return "Empty Node";
	}

	public static new string GetIcon()
	{
		return null;
	}

	public void SetVisible(bool visible)
	{
		_visible = visible;
	}

	public void CopyContext()
	{
		_isFakeActivated = _isActivated;
	}
}
