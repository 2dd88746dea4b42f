/// <summary>
/// Spawns tanks.
/// </summary>
public class AITankSpawner : AISpawnObject
{
}
