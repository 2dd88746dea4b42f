/*
 * Fires a player flamethrower at three soldiers and checks the first frame's damage, the burning
 * affector, the hit effect and the HUD health bars. It then follows the burn after shooting ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FireTests : CombatTest
{
	[Fact]
	public void TheFlameHitsEachUnitInItsConeOncePerFrameAndSetsThemBurningUntilItEnds()
	{
		StartLevel();
		// A CameraRoot rig one unit up with a Camera child, in place before the flame is fired.
		GameObject rig = new GameObject("CameraRoot");
		rig.AddComponent<CameraRoot>();
		rig.transform.position = Vector3.up;
		new GameObject("Camera").AddComponent<Camera>().transform.parent = rig.transform;
		// near stands 10 m ahead, beside stands 1.5 m to its side with an enemy-layer arm box
		// under it, and far stands 20 m out; only far stays untouched.
		AIHumanBehaviour_Wrapper near = Soldier(new Vector3(0f, 0f, 10f));
		AIHumanBehaviour_Wrapper beside = Soldier(new Vector3(1.5f, 0f, 10f));
		GameObject arm = Box("Arm", Const.EnemyLayer, new Vector3(1.5f, 1f, 10f));
		arm.transform.parent = beside.transform;
		AIHumanBehaviour_Wrapper far = Soldier(new Vector3(0f, 0f, 20f));
		GameObject model = new GameObject("Model");
		model.AddComponent<Animation>();
		model.AddComponent<PlayerAnimatedModel>();
		FlamethrowerBullet flame = new GameObject("Flame").AddComponent<FlamethrowerBullet>();
		flame.Fire(new FlameProjectileLaunchParameters { Owner = WeaponOwner.Player, WeaponType = WeaponType.FLAMETHROWER, DamageMultiplier = 2f, weaponData = new FlamePlayerWeaponData(Singleton<WeaponManager>.Instance.GetWeaponById("flamer_m2").WeaponData) });

		// After one 0.1 s frame, near and beside are at 88 and far keeps 100, so the two bars fill
		// to 0.88, that is 88 of 100.
		Engine.RunFrame(0.1f);
		Assert.Equal(new[] { 88f, 88f, 100f }, new[] { near.Health, beside.Health, far.Health });
		Assert.Equal(7, near.GetComponent<HitLog>().hits.Single().killedMessageId);
		Assert.True(near.HasAffector(AffectorType.BURNING) && beside.HasAffector(AffectorType.BURNING));
		Assert.False(far.HasAffector(AffectorType.BURNING));
		Assert.NotNull(GameObject.Find("fire_human_hit"));
		Assert.Equal(new[] { 0.88f, 0.88f }, Bars().Select(bar => bar.fillAmount));

		// FinishPeaceTime arrives once before Send of PlayerEndShooting returns, with no frame run
		// in between.
		Counter parked = Count(GameMessenger.Messages.FinishPeaceTime);
		GameMessenger.Send(GameMessenger.Messages.PlayerEndShooting);
		Assert.Equal(1, parked.count);
		// Burning goes on after shooting ends: 0.5 s later the bars read 0.84, and after 2 s more
		// near is at about 68, no longer burning, and its bar is gone.
		Engine.RunFor(0.5f, 0.1f);
		Assert.Equal(new[] { 0.84f, 0.84f }, Bars().Select(bar => bar.fillAmount));
		Engine.RunFor(2f, 0.1f);
		Assert.InRange(near.Health, 67.5f, 68.5f);
		Assert.False(near.HasAffector(AffectorType.BURNING));
		Assert.Empty(Bars());
	}

	/// <summary>
	/// The HUD bars named EnemyHealthBar.
	/// </summary>
	private static UISprite[] Bars()
	{
		return HUD_Controller.Instance.GetComponentsInChildren<UISprite>().Where(bar => bar.name == "EnemyHealthBar").ToArray();
	}
}
