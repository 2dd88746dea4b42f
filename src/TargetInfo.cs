using UnityEngine;

/// <summary>
/// A point to aim at on a target.
/// </summary>
public class TargetInfo
{
	public Vector3 point;
}
