using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission's effects: explosions, impact effects by surface material, and pooled sound
/// effects. Each is a prefab view under Resources/Effects (the art is a blank placeholder).
/// </summary>
public static class EffectsRoot
{
	public enum ExplosionType
	{
		GrenadeExplosion,
		RocketExplosion,
		TankExplosion
	}

	private const float EFFECT_SECONDS = 2f;

	private static readonly Dictionary<string, Stack<GameObject>> _sfxPools = new Dictionary<string, Stack<GameObject>>();

	private static GameObject Spawn(string path, Vector3 position)
	{
		GameObject prefab = Resources.Load("Effects/" + path) as GameObject;
		if (prefab == null)
		{
			return null;
		}
		GameObject effect = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		effect.name = prefab.name;
		return effect;
	}

	/// <summary>
	/// The explosion's effect at the point, its water splash version when it went off in water.
	/// </summary>
	public static void PlayExplosion(ExplosionType type, Vector3 position, bool inWater)
	{
		GameObject effect = Spawn(type + (inWater ? "_Water" : string.Empty), position) ?? Spawn(type.ToString(), position);
		if (effect != null)
		{
			Object.Destroy(effect, EFFECT_SECONDS);
		}
	}

	public static bool HasEffectForMaterial(string material)
	{
		return Resources.Load("Effects/Hit_" + material) != null;
	}

	/// <summary>
	/// The material's impact effect at the hit, facing out of the surface.
	/// </summary>
	public static void SpawnHitEffect(string material, HitDescriptor hitDescriptor)
	{
		GameObject effect = Spawn("Hit_" + material, hitDescriptor.position);
		if (effect != null)
		{
			if (hitDescriptor.normal != Vector3.zero)
			{
				effect.transform.rotation = Quaternion.LookRotation(hitDescriptor.normal);
			}
			Object.Destroy(effect, EFFECT_SECONDS);
		}
	}

	/// <summary>
	/// A sound effect from its pool (a new one when the pool is empty), until it is released.
	/// </summary>
	public static GameObject CaptureSFXEffect(string name)
	{
		Stack<GameObject> pool;
		while (_sfxPools.TryGetValue(name, out pool) && pool.Count > 0)
		{
			GameObject pooled = pool.Pop();
			if (pooled != null)
			{
				pooled.SetActive(true);
				return pooled;
			}
		}
		return Spawn(name, Vector3.zero);
	}

	public static void ReleaseSFXEffect(string name, GameObject effect)
	{
		Stack<GameObject> pool;
		if (!_sfxPools.TryGetValue(name, out pool))
		{
			pool = new Stack<GameObject>();
			_sfxPools[name] = pool;
		}
		effect.SetActive(false);
		pool.Push(effect);
	}
}
