using UnityEngine;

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
