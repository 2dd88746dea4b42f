using UnityEngine;

/// <summary>
/// A tank's body, set down on its align points.
/// </summary>
public class AITankModel : AIModel
{
	public Vector3[] alignPoints = new Vector3[0];
}
