/*
 * Checks the weapon installed on arrival at a vantage point, taken from the blocking's weapon type
 * or from the mission's own weapon. Also checks camera recoil, which kicks, is compensated and
 * removes itself.
 */
using UnityEngine;
using Xunit;

public class WeaponTests : CombatTest
{
	/// <summary>
	/// Counts WeaponInstalled messages once subscribed.
	/// </summary>
	class Installs
	{
		public int count;

		void OnWeaponInstalled(PlayerWeaponBehaviour weapon)
		{
			count++;
		}
	}

	[Fact]
	public void TheWeaponOfTheBlockingIsInstalledOnArrivalWithAFullClipAndTheMissionsTrialWeaponWins()
	{
		StartLevel();
		Installs installs = new Installs();
		GameMessenger.Subscribe(GameMessenger.Messages.WeaponInstalled, installs);
		new GameObject("Weapons").AddComponent<PlayerWeaponRoot>();
		Engine.RunFrame(1f / 30f);
		blocking.Parameters.WeaponType = WeaponType.RIFLE;
		// Each arrival installs the weapon for the blocking's type: a rifle gives M1 GARAND with a
		// full clip of 8, and a machine gun gives mg_browning with 100 in the clip, two installs
		// in all.
		GameMessenger.Send(GameMessenger.Messages.PlayerStartArriveToVP);
		Assert.Equal("M1 GARAND", PlayerWeaponRoot.GetCurWeaponNameId());
		Assert.Equal(8f, PlayerWeaponRoot.GetClipSizeCurWeapon());
		Assert.True(PlayerWeaponRoot.IsClipFullCurWeapon());
		blocking.Parameters.WeaponType = WeaponType.MACHINE_GUN;
		GameMessenger.Send(GameMessenger.Messages.PlayerStartArriveToVP);
		Assert.Equal(WeaponType.MACHINE_GUN, PlayerWeaponRoot.GetCurWeaponType());
		Assert.Equal(100f, PlayerWeaponRoot.GetBulletsInClipCurWeapon());
		Assert.Equal(2, installs.count);
		Assert.Equal("mg_browning", Player.CurrentWeapon.Id);

		// In r2_story_rifle_1 the blocking still asks for a machine gun, yet arrival installs
		// rifle_sniper with a clip of 5; a new weapon root is created after loading.
		Loading.LoadMission(Singleton<MissionsHelper>.Instance.MissionDatas.Find(m => m.MissionName == "r2_story_rifle_1"));
		Engine.RunFor(0.2f);
		LevelRoot.CurrentBlocking = blocking;
		new GameObject("Weapons").AddComponent<PlayerWeaponRoot>();
		Engine.RunFrame(1f / 30f);
		GameMessenger.Send(GameMessenger.Messages.PlayerStartArriveToVP);
		Assert.Equal("rifle_sniper", Player.CurrentWeapon.Id);
		Assert.Equal(5f, PlayerWeaponRoot.GetClipSizeCurWeapon());
	}

	[Fact]
	public void RecoilKicksTheCameraAndFadesAwayWithItsComponent()
	{
		StartLevel();
		GameObject rig = new GameObject("CameraRoot");
		rig.AddComponent<CameraRoot>();
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.transform.parent = rig.transform;
		CameraRecoil recoil = rig.AddComponent<CameraRecoil>();
		recoil.AddEffector();
		Engine.RunFor(0.2f);
		// The kick pitches the camera up, which Euler angles show as an x above 270 rather than a
		// negative value.
		Vector3 kick = camera.transform.localEulerAngles;
		Assert.True(kick.x > 270f);
		// Compensating by -100 brings x back to 0 within a frame, to 3 decimals; a second later
		// the component has removed itself.
		recoil.CompensateUserInput(-100f, 0f);
		Engine.RunFrame(1f / 30f);
		Assert.Equal(0f, camera.transform.localEulerAngles.x, 3);

		Engine.RunFor(1f);
		Assert.Null(rig.GetComponent<CameraRecoil>());
	}
}
