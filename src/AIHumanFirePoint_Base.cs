using System.Collections.Generic;
using Normandy.AIHuman;
using UnityEngine;

/// <summary>
/// A place a soldier of one side fights from: free until a soldier occupies it, how good its cover
/// is, how hot it is (a hot point is picked later), the points reachable from it and those whose
/// soldiers it can shoot, and the poses it allows.
/// </summary>
public class AIHumanFirePoint_Base : MonoBehaviour
{
	public bool Ally;
	public bool HasGoodProtection = true;
	public bool SpecialToUse;
	public float Temperature;
	public List<AIHumanDummyPath> ReachableFirepoints = new List<AIHumanDummyPath>();
	public List<AIHumanDummyPath> ShootingAvailableFirepoints = new List<AIHumanDummyPath>();
	public List<AIHuman_ShootPoseType> ShootPosesSupported = new List<AIHuman_ShootPoseType> { AIHuman_ShootPoseType.PoseStanding };

	public AIHumanBehaviour Occupier
	{
		get; set;
	}

	public virtual bool IsReadyToUse()
	{
		return Occupier == null;
	}

	/// <summary>
	/// A seat of a vehicle that drives.
	/// </summary>
	public virtual bool IsVehiclePoint()
	{
		return false;
	}
}
