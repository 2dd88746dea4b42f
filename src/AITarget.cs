using System;
using UnityEngine;

/// <summary>
/// A shot of a soldier's sequence: at the player or not, where to aim, and the spread added to it.
/// </summary>
public class AITarget
{
	public bool player;
	public Func<TargetInfo> pointToAimDelegate;
	public Vector3 dispersion;
}
