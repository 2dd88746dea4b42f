using UnityEngine;

/// <summary>
/// A part of the map scene that MapFlowScript switches to: it shows its screen when enabled.
/// </summary>
public abstract class BaseView : MonoBehaviour
{
	public abstract void EnableView(bool enable, MapFlowScript.TypeView type, object param);
}
