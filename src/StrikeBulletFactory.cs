using UnityEngine;

/// <summary>
/// Spawns the secondary blasts of air-strike bullets.
/// </summary>
public static class StrikeBulletFactory
{
	public static GameObject SpawnStrikeBullet(GameObject prefab, Vector3 position)
	{
		GameObject blast = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		blast.name = prefab.name;
		return blast;
	}
}
