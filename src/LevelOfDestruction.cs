using System;
using UnityEngine;

/// <summary>
/// A stage of breaking a destructible: at or below its health share it is destroyed, which replaces
/// the model and may clear the part.
/// </summary>
[Serializable]
public class LevelOfDestruction
{
	/// <summary>The share of health (0 to 1) at which this stage breaks.</summary>
	public float HealthShare;
	public bool DoReplaceModel;
	public bool DoClearPart;
	public GameObject ReplaceObject;
	public GameObject Part;

	public bool IsDestroyed
	{
		get; private set;
	}

	/// <summary>
	/// Breaks the stage under the destructible: the part is cleared and the replacement model put in
	/// its place, as set.
	/// </summary>
	public void Destroy(Transform owner)
	{
		if (IsDestroyed)
		{
			return;
		}
		IsDestroyed = true;
		if (DoReplaceModel && ReplaceObject != null)
		{
			GameObject replacement = (GameObject)UnityEngine.Object.Instantiate(ReplaceObject, owner.position, owner.rotation);
			replacement.transform.parent = owner;
		}
		if (DoClearPart && Part != null)
		{
			UnityEngine.Object.Destroy(Part);
		}
	}
}
