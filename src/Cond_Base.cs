using UnityEngine;

/// <summary>
/// A plain condition: it always holds, so its edge passes at once.
/// </summary>
public class Cond_Base : Element_Base, IActionCondition
{
	public virtual void FirstCheck()
	{}

	public virtual bool Check()
	{
		return true;
	}

	public virtual void Terminate()
	{}

	public bool IsVisible()
	{
		return _visible;
	}

	public void SetVisible(bool visible)
	{
		_visible = visible;
	}
}

public class Cond_Base<T> : Cond_Base, IActionCondition, IActionCondition<T>
	where T : IActionNode
{
	public virtual void Init(T node)
	{}

	/// <summary>
	/// Returns default(T) unless overridden.
	/// </summary>
	public virtual T GetNode()
	{
		return default(T);
	}
}
