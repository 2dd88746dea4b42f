/*
 * Checks the AI configuration end to end: every configured enemy and vehicle spawns, and every
 * model path they name loads. A pooled unit is then built from squads, tuned, marked as a target,
 * killed, parked and reused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UnitTests : CombatTest
{
	[Fact]
	public void EveryEnemyOfTheConfigsSpawnsAndEveryViewTheyNameIsThere()
	{
		Boot();
		AIConfiguration config = Singleton<AIConfiguration>.Instance;
		// Enemy ids and vehicle ids are spawned from one combined list.
		foreach (string id in config.EnemiesConfig.items.Select(e => e.EnemyID).Concat(config.VehiclesConfig.items.Select(v => v.VehicleID)))
		{
			Assert.NotNull(AIFactory.Spawn(id));
		}
		IEnumerable<string> paths = config.HumansConfig.items.SelectMany(h => new[] { h.modelName, h.destroyedModelName })
			.Concat(config.VehiclesConfig.items.SelectMany(v => new[] { v.ExplosionModelPath, v.DestroyedModelPath, v.BehaviourParameters.ExplosionModelPath,
				v.ModelParameters.ModelPath, v.ModelParameters.DestroyedModelPath, v.GunWeaponParameters.MuzzleFlashModelPath }));
		// Null or empty paths are skipped, and each path serves as its own failure message.
		foreach (string path in paths.Where(p => !string.IsNullOrEmpty(p)))
		{
			Assert.True(ResourcesManager.Load<GameObject>(path) != null, path);
		}
		Assert.True(EffectsRoot.HasEffectForMaterial("HumanRailGunHit"));
	}

	[Fact]
	public void UnitsComeFromTheSquadPoolsAreTunedTakeDamageDieOnceAndParkForReuse()
	{
		Boot();
		Counter died = Count(GameMessenger.Messages.AIDied);
		AIConfiguration.EnemiesPoolData pool = new AIConfiguration.EnemiesPoolData();
		// The two squads with a count of 3 give settings whose AIs are rifleman, officer and
		// gunner, in that order.
		pool.AddSquads(new List<string> { "beach_squad", "bunker_squad" }, 3, false);
		Assert.Equal(new[] { "rifleman", "officer", "gunner" }, pool.EnemySettings.Select(s => s.EnemyAI));
		// One officer becomes a special target; below, settings[1] is named OFFICER TARGETS while
		// settings[2] reads RIFLEMEN.
		pool.ApplySpecialParams(new List<SpecialParams> { new SpecialParams { targetCount = 1, targetType = EnemyTargetType.SPECIAL_TARGET, targetNameID = "officer" } });

		AIHumanBehaviour_Wrapper unit = (AIHumanBehaviour_Wrapper)AIFactory.Spawn(pool.EnemySettings[0]);
		// Tuning as officer sets 150 max health and the Soldier model, and OnSpawn with no
		// blocking then reports the officer name and a red KILL ON SIGHT.
		Singleton<AIConfiguration>.Instance.TuneAIHumanByParameters(unit.gameObject, "officer");
		Assert.Equal(150f, unit.MaxHealth);
		Assert.Equal("Soldier", unit.GetComponent<AIModel>().Model.name);
		unit.OnSpawn(null, null, pool.EnemySettings[0], false);
		Assert.Equal("OFFICER", unit.GetTargetName());
		Assert.Equal(UIUtil.ToNGUIString(Color.red) + "KILL ON SIGHT", unit.GetTargetInfo());
		Assert.Equal("OFFICER TARGETS", Singleton<AIConfiguration>.Instance.GetTargetName(pool.EnemySettings[1], true, false));
		Assert.Equal("RIFLEMEN", Singleton<AIConfiguration>.Instance.GetTargetName(pool.EnemySettings[2], true, false));

		Assert.Equal(150f, unit.Health);
		// Three hits of 100 against 150 health: the second hit kills, and the third sends no
		// second AIDied, so the count stays 1.
		for (int hit = 0; hit < 3; hit++)
		{
			unit.SendMessage("OnHit", new HitDescriptor { damage = 100f });
		}
		Assert.False(unit.IsAlive);
		Assert.Equal(1, died.count);

		// After parking, the unit is inactive and the next spawn for the same setting returns this
		// object. Respawning it with the gunner setting restores 150 health and clears the special
		// target.
		unit.OnPark();
		Assert.False(unit.gameObject.activeSelf);
		Assert.Same(unit, AIFactory.Spawn(pool.EnemySettings[0]));
		unit.OnSpawn(null, null, pool.EnemySettings[2], false);
		Assert.Equal(150f, unit.Health);
		Assert.False(unit.IsSpecialTarget());
	}
}
