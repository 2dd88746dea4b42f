/*
 * Fires pooled projectiles from the projectile factory at soldiers and surfaces: a hitscan rifle
 * shot past an ally, a kill held back by the bullet camera, an air-strike blast, and the impact
 * effect chosen by the surface a hit strikes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShotTests : CombatTest
{
	/// <summary>
	/// A player rifle shot along z at 1 m height, 10 m long, whose layer mask holds only the enemy
	/// layer.
	/// </summary>
	static SerializableProjectileLaunchParameters Shot(float damage)
	{
		return new SerializableProjectileLaunchParameters
		{
			Owner = WeaponOwner.Player, WeaponType = WeaponType.RIFLE, Damage1 = damage, Damage2 = 5f,
			StartPosition = new Vector3(0f, 1f, 0f), FirePosition = new Vector3(0f, 1f, 0f), EndPosition = new Vector3(0f, 1f, 10f),
			LayerMask = 1 << Const.EnemyLayer
		};
	}

	[Fact]
	public void AHitscanShotHitsTheEnemyPastItsOwnSideAndAKillWaitsForTheKillCamera()
	{
		StartLevel();
		blocking.WinsWith = unit => true;
		Counter died = Count(GameMessenger.Messages.AIDied);
		// The ally box at 4 m lies on the line of fire but outside the layer mask.
		AIHumanBehaviour_Wrapper enemy = Soldier(new Vector3(0f, 0f, 10f));
		Box("Ally", Const.AllyLayer, new Vector3(0f, 1f, 4f));
		Item<SuitShopItem>("suit_ranger_legs").Give();
		InstantaneousBullet prefab = Prefab<InstantaneousBullet>("Projectiles/RifleBullet");

		InstantaneousBullet bullet = (InstantaneousBullet)MainSingleton.ProjectileFactory.GetInstanceByPrefab(prefab, Vector3.zero, Quaternion.identity);
		// Damage lands inside Fire, before any frame runs: health drops from 100 to 50, with
		// Damage1 set to 40.
		bullet.Fire(Shot(40f));
		Assert.Equal(50f, enemy.Health);
		BulletFlyingTrail trail = Object.FindObjectOfType<BulletFlyingTrail>();
		Assert.Equal(new Vector3(0f, 1f, 0f), trail.StartPoint);
		Assert.False(trail.Overpowered);
		// After 0.3 s the bullet is inactive and its trail is gone.
		Engine.RunFor(0.3f);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Null(Object.FindObjectOfType<BulletFlyingTrail>());

		// The factory hands back the same inactive instance for the second shot.
		Assert.Same(bullet, MainSingleton.ProjectileFactory.GetInstanceByPrefab(prefab, Vector3.zero, Quaternion.identity));
		// With WinsWith true for every unit, this killing shot starts the bullet camera and health
		// holds at 50. Once the camera ends, health reaches 0 and AIDied arrives once, carrying
		// the enemy.
		bullet.Fire(Shot(40f));
		Assert.True(BulletCamera.Exists);
		Assert.Equal(50f, enemy.Health);
		Engine.RunFor(BulletCamera.DURATION + 0.1f);
		Assert.False(BulletCamera.Exists);
		Assert.Equal(0f, enemy.Health);
		Assert.Equal(1, died.count);
		Assert.Same(enemy, died.last);
	}

	[Fact]
	public void AnAirStrikeBulletHitsSpawnsItsBlastOnTheUnitAndDiesOnce()
	{
		StartLevel();
		Counter kills = Count(GameMessenger.Messages.FinishPeaceTime);
		AIHumanBehaviour_Wrapper enemy = Soldier(Vector3.zero);
		// Placed 12 m above the soldier and facing down, with a TimeLife of 0.01 s so it ends
		// within the first frame.
		AirStrikeBullet bullet = (AirStrikeBullet)MainSingleton.ProjectileFactory.GetInstanceByPrefab(Prefab<AirStrikeBullet>("Projectiles/AirStrikeBullet"), new Vector3(0f, 12f, 0f), Quaternion.LookRotation(Vector3.down));
		bullet.TimeLife = 0.01f;
		bullet.Fire(new SerializableProjectileLaunchParameters { Owner = WeaponOwner.Player, Damage1 = 30f, LayerMask = 1 << Const.EnemyLayer });
		// After one frame: 30 damage leaves 70, the single hit is flagged as an explosion,
		// StrikeBlast sits 1.8 m above the unit, FinishPeaceTime is sent once, and the bullet is
		// inactive. No trail remains after the next frame.
		Engine.RunFrame(1f / 30f);

		Assert.Equal(70f, enemy.Health);
		Assert.True(enemy.GetComponent<HitLog>().hits.Single().explosion);
		AssertNear(new Vector3(0f, 1.8f, 0f), GameObject.Find("StrikeBlast").transform.position);
		Assert.Equal(1, kills.count);
		Assert.False(bullet.gameObject.activeSelf);
		Engine.RunFrame(1f / 30f);
		Assert.Null(Object.FindObjectOfType<BulletFlyingTrail>());
	}

	[Fact]
	public void AnImpactEffectIsPickedByTheSurfaceItStrikes()
	{
		Boot();
		GameObject ground = Box("Ground", Const.GroundLayer, new Vector3(0f, 0f, 0f));
		GameObject water = Box("Water", Const.WaterLayer, new Vector3(5f, 0f, 0f));
		GameObject ghost = Box("Ghost", 0, new Vector3(10f, 0f, 0f));
		// The ghost shares layer 0 with the wall and differs only by its tag, and it gets the
		// stone effect.
		ghost.tag = "WaterReflectionGhost";
		GameObject wall = Box("Wall", 0, new Vector3(15f, 0f, 0f));
		HitLog log = wall.AddComponent<HitLog>();
		// Expected effect for each target, where null means no particle system at the hit point;
		// an effect is found by exact position, half a unit above each box.
		string[] effects = { "Hit_Ground", "Hit_Water", "Hit_Stone", null };
		GameObject[] targets = { ground, water, ghost, wall };
		for (int i = 0; i < targets.Length; i++)
		{
			HitDescriptor hit = new HitDescriptor { colliders = new[] { targets[i].GetComponent<Collider>() }, position = targets[i].transform.position + Vector3.up * 0.5f, normal = Vector3.up };
			BulletHitManager.SendHitDescriptor(1f, 0f, hit);
			GameObject effect = Object.FindObjectsOfType<ParticleSystem>().Select(p => p.gameObject).FirstOrDefault(e => e.transform.position == hit.position);
			Assert.Equal(effects[i], effect != null ? effect.name : null);
		}
		// Only the wall has a HitLog, and it receives the hit exactly once.
		Assert.Single(log.hits);
	}
}
