/// <summary>
/// Spawn request for one enemy id, with a count and a blocking count starting at 1.
/// </summary>
public class AISpawnCountRequest
{
	public EnemySetting spawnRequest;
	public int count;
	public int blockingCount;
	public AISpawnCountRequest(string enemyID)
	{
		spawnRequest = new EnemySetting();
		spawnRequest.EnemyID = enemyID;
		blockingCount = 1;
	}
}
