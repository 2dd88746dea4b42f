using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools projectiles by the prefab they are made from: a parked one is handed out again before a
/// new one is made.
/// </summary>
public class ProjectileFactory
{
	public const string GRENADE_PREFAB = "Projectiles/Grenade";

	private readonly Dictionary<Projectile, Projectile> _prefabs = new Dictionary<Projectile, Projectile>();
	private readonly Dictionary<Projectile, List<Projectile>> _parked = new Dictionary<Projectile, List<Projectile>>();

	/// <summary>
	/// A projectile of the prefab, active at the place.
	/// </summary>
	public Projectile GetInstanceByPrefab(Projectile prefab, Vector3 position, Quaternion rotation)
	{
		List<Projectile> parked;
		Projectile projectile = null;
		if (_parked.TryGetValue(prefab, out parked))
		{
			parked.RemoveAll(p => p == null);
			if (parked.Count > 0)
			{
				projectile = parked[0];
				parked.RemoveAt(0);
				projectile.transform.position = position;
				projectile.transform.rotation = rotation;
				projectile.gameObject.SetActive(true);
			}
		}
		if (projectile == null)
		{
			projectile = (Projectile)Object.Instantiate(prefab, position, rotation);
			projectile.name = prefab.name;
			_prefabs[projectile] = prefab;
		}
		return projectile;
	}

	/// <summary>
	/// Takes the projectile out of play until it is handed out again.
	/// </summary>
	public void ParkProjectile(Projectile projectile)
	{
		Projectile prefab;
		if (projectile == null || !_prefabs.TryGetValue(projectile, out prefab))
		{
			return;
		}
		List<Projectile> parked;
		if (!_parked.TryGetValue(prefab, out parked))
		{
			parked = new List<Projectile>();
			_parked[prefab] = parked;
		}
		if (!parked.Contains(projectile))
		{
			projectile.StopAllCoroutines();
			projectile.gameObject.SetActive(false);
			parked.Add(projectile);
		}
	}

	/// <summary>
	/// A grenade for the player's hand.
	/// </summary>
	public Grenade CreateGrenade()
	{
		return (Grenade)GetInstanceByPrefab(((GameObject)Resources.Load(GRENADE_PREFAB)).GetComponent<Grenade>(), Vector3.zero, Quaternion.identity);
	}
}
