/*
 * Throws grenades built by Throw and checks their flight, where and when they explode, and the
 * damage each blast pass deals. It also checks the rocket camera's kill prediction for the same
 * parameters.
 */
using UnityEngine;
using Xunit;

public class GrenadeTests : CombatTest
{
	/// <summary>
	/// A player grenade from from to to, with Range1 of 4 m for 80 damage and Range2 of 6 m for 300
	/// damage.
	/// </summary>
	static SerializableProjectileLaunchParameters Throw(Vector3 from, Vector3 to)
	{
		return new SerializableProjectileLaunchParameters
		{
			Owner = WeaponOwner.Player, WeaponType = WeaponType.GRENADE, StartPosition = from, EndPosition = to,
			Range1 = 4f, Damage1 = 80f, Range2 = 6f, Damage2 = 300f
		};
	}

	[Fact]
	public void AThrownGrenadeFliesUnderGravityAndExplodesAfterItsLiveTime()
	{
		StartLevel();
		Grenade grenade = MainSingleton.ProjectileFactory.CreateGrenade();
		grenade.Fire(Throw(new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 10f)));
		Engine.RunFor(0.5f, 0.05f);
		// Expected position after 0.5 s: a 20 m/s launch pitched 15° up gives start + v·0.5 +
		// ½·g·0.25, where 0.25 is 0.5 squared; the grenade may miss this by up to 0.3 m.
		Vector3 velocity = Quaternion.Euler(-15f, 0f, 0f) * Vector3.forward * 20f;
		Vector3 expected = new Vector3(0f, 1f, 0f) + velocity * 0.5f + 0.5f * Physics.gravity * 0.25f;
		Assert.InRange((grenade.transform.position - expected).magnitude, 0f, 0.3f);

		// By 1.6 s in all, the grenade is deactivated and a GrenadeExplosion object sits where it
		// last was.
		Engine.RunFor(1.1f, 0.05f);
		Assert.False(grenade.gameObject.activeSelf);
		Assert.InRange((GameObject.Find("GrenadeExplosion").transform.position - grenade.transform.position).magnitude, 0f, 0.01f);
	}

	[Fact]
	public void AScriptedGrenadeLandsOnItsTargetAndItsBlastDamagesTheOtherSideInItsRanges()
	{
		StartLevel();
		Item<SuitShopItem>("suit_ranger_head").Give();
		AIHumanBehaviour_Wrapper close = Soldier(new Vector3(0f, 0f, 22.5f));
		AIHumanBehaviour_Wrapper farther = Soldier(new Vector3(0f, 0f, 25f));
		AIHumanBehaviour_Wrapper outside = Soldier(new Vector3(0f, 0f, 28f));
		AITankBehaviour_Wrapper tank = new GameObject("Tank").AddComponent<AITankBehaviour_Wrapper>();
		tank.MaxHealth = 500f;
		tank.OnSpawn(blocking, null, new EnemySetting { EnemyID = "panzer" }, false);
		Box("Hull", Const.EnemyTankLayer, new Vector3(0f, 1f, 28f)).transform.parent = tank.transform;
		ControlledGrenade grenade = (ControlledGrenade)MainSingleton.ProjectileFactory.GetInstanceByPrefab(Prefab<ControlledGrenade>("Projectiles/ControlledGrenade"), Vector3.zero, Quaternion.identity);

		// Aimed at (0,0,20) on the ground: 1 s in it is 2.6 to 2.7 m high, and just past 2 s it
		// rests on the target while close, 2.5 m away, still has full health.
		grenade.Fire(Throw(new Vector3(0f, 1f, 0f), new Vector3(0f, 0f, 20f)));
		Engine.RunFor(1f, 0.05f);
		Assert.InRange(grenade.transform.position.y, 2.6f, 2.7f);
		Engine.RunFor(1.05f, 0.05f);
		AssertNear(new Vector3(0f, 0f, 20f), grenade.transform.position);
		Assert.Equal(100f, close.Health);
		Engine.RunFor(1.2f, 0.05f);

		// After the blast, close (2.5 m off) and farther (5 m off) are both at 20 and outside (8 m
		// off) keeps 100, while the tank drops from 500 to 200.
		Assert.Equal(new[] { 20f, 20f, 100f }, new[] { close.Health, farther.Health, outside.Health });
		Assert.Equal(200f, tank.Health);
		Assert.False(grenade.gameObject.activeSelf);
	}

	[Fact]
	public void TheRocketCameraPredictsKillsWithTheRangeAndDamageOfEachPass()
	{
		StartLevel();
		blocking.WinsWith = unit => true;
		Soldier(new Vector3(0f, 0f, 3f));
		// With only the soldier 3 m away, no unit is returned.
		Assert.Null(Explosion.CanShowRocketCamera(Vector3.zero, Throw(Vector3.zero, Vector3.zero)));
		AITankBehaviour_Wrapper tank = new GameObject("Tank").AddComponent<AITankBehaviour_Wrapper>();
		tank.MaxHealth = 200f;
		tank.OnSpawn(blocking, null, new EnemySetting { EnemyID = "panzer" }, false);
		// The hull sits 5 m out, inside Range2 of 6, and its RootResponder leads to the tank. The
		// tank's 200 max health is below Damage2 of 300, and the prediction now returns that tank.
		Box("Hull", Const.EnemyTankLayer, new Vector3(0f, 0f, 5f)).AddComponent<RootResponder>().RootObject = tank.gameObject;
		Assert.Same(tank, Explosion.CanShowRocketCamera(Vector3.zero, Throw(Vector3.zero, Vector3.zero)));
	}
}
