using System.Collections.Generic;

/// <summary>
/// A tank a blocking sends: its vehicle id, AI, speed and spawn timing, and its seats' sitters.
/// </summary>
public class TankInfo
{
	public string TankID;
	public string TankAI;
	public float MaxSpeed;
	public float SpawnTimeout;
	public float AddSpawnTimeout;
	public List<string> VehicleSlotIDs = new List<string>();
}
