/*
 * Drives the player character through its states on a small level built by hand: arriving at and
 * moving between vantage points, death and revival, weapon recovery, a won or lost level, and
 * grenade throws. Every test calls Arrive first, because it builds the points, camera rig and
 * weapon root and creates the player that the other helpers use. The helpers read health from game
 * statistics, clips from the model's Animation and shots from captured console text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Normandy.Player;
using UnityEngine;
using Xunit;

/// <summary>
/// The player at the first of two vantage points 5 m apart, as a level holds him: the camera rig,
/// the weapon root and the player's prefab.
/// </summary>
public class PlayerTests : CombatTest
{
	/// <summary>
	/// One frame at 30 frames a second; used for every single step.
	/// </summary>
	const float Frame = 1f / 30f;
	/// <summary>
	/// Set by Arrive; null until Arrive runs.
	/// </summary>
	PlayerBehaviour player;
	List<VantagePoint> points;

	/// <summary>
	/// Builds points 0 and 1 at x 0 and 5 under a controller given to the blocking, adds the camera
	/// rig and weapon root, and runs a frame so they start. It then sets the weapon type, announces
	/// the arrival and puts a fresh player prefab on point 0.
	/// </summary>
	void Arrive(WeaponType weapon)
	{
		StartLevel();
		BlockingPointsController controller = new GameObject("Points").AddComponent<BlockingPointsController>();
		for (int id = 0; id < 2; id++)
		{
			VantagePoint point = new GameObject("VP" + id).AddComponent<VantagePoint>();
			point.id = id;
			point.transform.position = new Vector3(5f * id, 0f, 0f);
			controller.VantagePoints.Add(point);
		}
		points = controller.VantagePoints;
		blocking.Points = controller;
		GameObject rig = new GameObject("CameraRoot");
		rig.AddComponent<CameraRoot>();
		new GameObject("Camera").AddComponent<Camera>().transform.parent = rig.transform;
		new GameObject("Weapons").AddComponent<PlayerWeaponRoot>();
		Engine.RunFrame(Frame);
		blocking.Parameters.WeaponType = weapon;
		GameMessenger.Send(GameMessenger.Messages.PlayerStartArriveToVP);
		player = ((GameObject)Object.Instantiate(Resources.Load("Player/Player"))).GetComponent<PlayerBehaviour>();
		player.OccupyVantagePoint(points[0], false);
		Engine.RunFrame(Frame);
	}

	/// <summary>
	/// Hits reach the player as an OnHit message sent upward from the model's body, described as an
	/// AI rifle hit.
	/// </summary>
	void Hit(float damage, bool explosion = false)
	{
		player.transform.Find("Model/Body").gameObject.SendMessageUpwards("OnHit", new HitDescriptor { damage = damage, explosion = explosion, weaponType = WeaponType.AIHUMAN_RIFLE });
	}

	static int Health
	{
		get { return GameStatistic.GetValueInt(GameStatistic.PLAYER_HEALTH); }
	}

	bool Playing(string clip)
	{
		return player._theModel.GetComponent<Animation>().IsPlaying(clip);
	}

	/// <summary>
	/// Metres a second of the run, once the turn into it is over.
	/// </summary>
	float RunSpeed()
	{
		// Half a second lets the turn into the run finish; one frame's travel along x is then
		// divided by the frame time.
		Engine.RunFor(0.5f);
		float from = player.transform.position.x;
		Engine.RunFrame(Frame);
		return Mathf.Abs(player.transform.position.x - from) / Frame;
	}

	/// <summary>
	/// Each shot prints a console line starting with Sound: Shot_, so counting those lines counts
	/// shots.
	/// </summary>
	static int Shots(string console)
	{
		return Regex.Matches(console, "Sound: Shot_").Count;
	}

	[Fact]
	public void AMoveTurnsRunsInWholeStridesIgnoresHitsAndHoldsTheNewPoint()
	{
		Arrive(WeaponType.RIFLE);
		int full = Health;
		// A move to the right enters the change state with the turn-into-run clip, and hits during
		// it cost no health.
		player.MoveRequest = new ChangeVPParam { left = false };
		Engine.RunFrame(Frame);
		Assert.IsType<State_CHANGE_VP>(player.State);
		Assert.True(Playing("rifle_to_run_crouch_right"));
		Hit(50f);
		Assert.Equal(full, Health);
		// Expected speed is 3.75 × 5 / 4 = 4.6875 m/s, to two decimals.
		Assert.Equal(3.75f * 5f / 4f, RunSpeed(), 2);

		// Once the move ends, the player is idle on point 1 at its position, and hits hurt again.
		Engine.RunFor(1.5f);
		Assert.IsType<State_IDLE>(player.State);
		Assert.Same(points[1], player.CurrentVP);
		AssertNear(points[1].transform.position, player.transform.position);
		Hit(50f);
		Assert.True(Health < full);
	}

	[Fact]
	public void TheTanksOwnSpeedHoldsForItsMovesOnly()
	{
		Arrive(WeaponType.TANK);
		Assert.Equal("SHERMAN", PlayerWeaponRoot.GetCurWeaponNameId());
		player.MoveRequest = new ChangeVPParam { strictVP = points[1] };
		// The tank moves at 2 × 5 / 4 = 2.5 m/s instead of the foot speed.
		Assert.Equal(2f * 5f / 4f, RunSpeed(), 2);
		Engine.RunFor(2.5f);
		Assert.Same(points[1], player.CurrentVP);

		// Switching the blocking to a machine gun brings back 4.6875 m/s for the next move and
		// makes it the current weapon.
		blocking.Parameters.WeaponType = WeaponType.MACHINE_GUN;
		player.MoveRequest = new ChangeVPParam { left = true };
		Assert.Equal(3.75f * 5f / 4f, RunSpeed(), 2);
		Assert.Equal(WeaponType.MACHINE_GUN, PlayerWeaponRoot.GetCurWeaponType());
	}

	[Fact]
	public void DeathPicksItsFallReportsItAtItsEndAndRevivesOnceAliveAgain()
	{
		Arrive(WeaponType.RIFLE);
		// The fall is reported only when the fall ends, within 1.6 s of the killing hit, and the
		// player stays dead.
		Counter fallen = Count(GameMessenger.Messages.PlayerFallen);
		Counter revived = Count(GameMessenger.Messages.PlayerFinishedRevive);
		Hit(1000f);
		Engine.RunFrame(Frame);
		Assert.IsType<State_DEATH>(player.State);
		Assert.True(Playing("death_lie"));
		Engine.RunFor(1.6f);
		Assert.Equal(1, fallen.count);
		Assert.IsType<State_DEATH>(player.State);

		// Restoring health while dead starts the revive clip; within 1.1 s the revive is reported
		// and the player is idle.
		GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, 100);
		Engine.RunFrame(Frame);
		Assert.True(Playing("revive_lie"));
		Engine.RunFor(1.1f);
		Assert.Equal(1, revived.count);
		Assert.IsType<State_IDLE>(player.State);

		// The death clip follows cover and cause: sitting cover gives death_sit, and an explosive
		// death reason gives the ragdoll.
		points[0].CoverType = VantagePoint.CoverTypeEnum.CoverSitting;
		player.ChangeState<State_DEATH>(EPose.COVER, null);
		Assert.True(Playing("death_sit"));
		PlayerRoot.DeathReason = new HitDescriptor { explosion = true };
		player.ChangeState<State_DEATH>(EPose.COVER, null);
		Assert.True(Playing("death_ragdoll"));
	}

	[Fact]
	public void RecoveryPutsTheScopeAwayPlaysAndGoesBackToIdleReportingItsEnd()
	{
		Arrive(WeaponType.MACHINE_GUN);
		player.PoseRequest = EPose.SCOPE;
		Engine.RunFrame(Frame);
		Assert.True(player.InScope);
		Counter started = Count(GameMessenger.Messages.PlayerStartDistortWeapon);
		Counter completed = Count(GameMessenger.Messages.PlayerCompleteDistortWeapon);

		// Recovery reports its start at once and lowers the scope.
		player.ChangeState<State_DISTORT>(EPose.SCOPE, null);
		Assert.Equal(1, started.count);
		Assert.False(player.InScope);
		Assert.True(Playing("smg_distort_scope"));
		Engine.RunFor(0.5f);
		// Halfway through, the camera sits at the normal view point; after another 0.6 s the
		// player is idle and back in the scope, and the completion message carried true.
		AssertNear(player.transform.Find("Looking/CameraNormal").position, CameraRoot.Instance.transform.position);
		Engine.RunFor(0.6f);
		Assert.IsType<State_IDLE>(player.State);
		Assert.True(player.InScope);
		Assert.Equal(true, completed.last);
	}

	[Fact]
	public void AWonLevelPlaysTheWinAndItsCameraAndTheMachineGunFlashesFromEachStart()
	{
		Arrive(WeaponType.MACHINE_GUN);
		// A win with a machine gun fires three shots within 1.2 s and puts the camera at (0, 1.5,
		// 3) with a 45° field of view.
		GameMessenger.Send(GameMessenger.Messages.LastBlockingComplete);
		string console = Console(() => Engine.RunFor(1.2f));
		Assert.IsType<State_FINISHED_LEVEL>(player.State);
		Assert.Contains("Sound: " + SoundManager.SOUND_ANNOUNCER_MISSION_COMPLETE, console);
		Assert.True(Playing("smg_win"));
		Assert.Equal(3, Shots(console));
		AssertNear(new Vector3(0f, 1.5f, 3f), CameraRoot.Instance.transform.position);
		Assert.Equal(45f, CameraRoot.UnityCamera.fieldOfView);

		// Entering the win state again starts a new burst: no shots in the first 0.4 s, then three
		// in the next 0.6 s.
		player.ChangeState<State_FINISHED_LEVEL>(EPose.NORMAL, null);
		Assert.Equal(0, Shots(Console(() => Engine.RunFor(0.4f))));
		Assert.Equal(3, Shots(Console(() => Engine.RunFor(0.6f))));
	}

	[Fact]
	public void ALostLevelPlaysTheLossWithNoFlashes()
	{
		Arrive(WeaponType.MACHINE_GUN);
		// A loss plays its own clip and announcer sound and fires no shots.
		GameMessenger.Send(GameMessenger.Messages.BlockingFailed);
		string console = Console(() => Engine.RunFor(1.2f));
		Assert.True(Playing("lose"));
		Assert.Contains("Sound: " + SoundManager.SOUND_ANNOUNCER_MISSION_FAIL, console);
		Assert.Equal(0, Shots(console));
	}

	[Fact]
	public void AGrenadeLeavesTheHandForTheNearestHitPastFourMetres()
	{
		Arrive(WeaponType.RIFLE);
		Engine.RunFor(0.5f);
		// A crate stands 1 m ahead, nearer than four metres, so the throw aims past it at a point
		// 9.5 m ahead on the wall.
		Box("Crate", 0, new Vector3(0.5f, 1.8f, 1f));
		Box("Wall", 0, new Vector3(0.5f, 1.8f, 10f));
		int grenades = Player.GrenadesAmount;
		player.ChangeState<State_GRENADE_THROW>(EPose.NORMAL, null);
		Grenade grenade = Object.FindObjectOfType<Grenade>();
		Transform hand = player._theModel.GrenadeRightBindDummy;
		Assert.Same(hand, grenade.transform.parent);
		Vector3 aim = new Vector3(0.5f, 1.8f, 9.5f) - hand.position;

		// Frames run until the grenade leaves the hand, at most 30; its velocity's x to z ratio
		// must then match the aim's.
		for (int frame = 0; frame < 30 && grenade.transform.parent != null; frame++)
		{
			Engine.RunFrame(Frame);
		}
		Vector3 velocity = grenade.GetComponent<Rigidbody>().velocity;
		Assert.Equal(aim.x / aim.z, velocity.x / velocity.z, 3);
		// One grenade is spent and the use statistic counts it; half a second later the player is
		// idle.
		Assert.Equal(grenades - 1, Player.GrenadesAmount);
		Assert.Equal(1, GameStatistic.GetValueInt(GameStatistic.GRENADE_USED_AMOUNT));
		Engine.RunFor(0.5f);
		Assert.IsType<State_IDLE>(player.State);
	}

	[Fact]
	public void DeathInTheWindUpWinsOverANewPoseAndDropsTheGrenade()
	{
		Arrive(WeaponType.RIFLE);
		int grenades = Player.GrenadesAmount;
		player.ChangeState<State_GRENADE_THROW>(EPose.NORMAL, null);
		Grenade grenade = Object.FindObjectOfType<Grenade>();
		// A pose request and a lethal hit in the same frame: death wins, the grenade is hidden and
		// none is spent.
		player.PoseRequest = EPose.SCOPE;
		Hit(1000f);
		Engine.RunFrame(Frame);
		Assert.IsType<State_DEATH>(player.State);
		Assert.False(grenade.gameObject.activeSelf);
		Assert.Equal(grenades, Player.GrenadesAmount);
	}
}
