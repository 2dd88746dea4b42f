using System.Collections.Generic;

/// <summary>
/// Spawns soldiers, with the fire points they may take first.
/// </summary>
public class AIHumanSpawner : AISpawnObject
{
	public List<AIHumanFirePoint_Base> FPs = new List<AIHumanFirePoint_Base>();
	public List<AIHumanDummyPath> ReachableFirepoints = new List<AIHumanDummyPath>();
}
