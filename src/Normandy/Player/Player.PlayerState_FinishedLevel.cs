/*
 * Plays the end-of-level sequence for a win or a loss. Enter starts the announcer sound and the
 * model's win or lose animation, whose callback moves it to a looping variant, then spawns the win
 * camera dummy, plays a camera animation chosen by weapon, and binds the camera and a fixed FOV to
 * it. For a machine-gun win, Tick fires fake shots at scheduled times. _isActive keeps the loop
 * callbacks from acting after Exit.
 */
using UnityEngine;

namespace Normandy.Player
{
	internal class State_FINISHED_LEVEL : PlayerState_ShootingCommon
	{
		private bool _isActive;
		private int _lastFiredMuzzleFlashIdx;
		private float _winAnimationTimeline;

		public override void Enter()
		{
			_isActive = true;
			MainSingleton.SoundManager.PauseMusic(2f);

			if (WinLoseConditionChecker.IsLevelWin)
			{
				MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_ANNOUNCER_MISSION_COMPLETE);
				if (PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.FLAMETHROWER)
				{
					Beh._theModel.DoFlamethrowerWin(() => { });
				}
				else
				{
					Beh._theModel.DoWin(
						PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
						DoWinAnimation);
				}
			}
			else
			{
				MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_ANNOUNCER_MISSION_FAIL);
				Beh._theModel.DoLose(DoLoseAnimation);
			}

			var winCam = PlayerRoot.Instance.StartWinCameraDummy();
			var animation = winCam.GetComponentInChildren<Animation>();

			if (PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.FLAMETHROWER)
			{
				// The flamethrower reuses the rifle camera animation; grip types not listed play
				// no camera animation.
				animation.Play("rifle_win");
			}
			else if (PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.TANK)
			{
				animation.Play("tank_win");
			}
			else
			{
				switch (PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType)
				{
				case GripWeaponType.MACHINE_GUN:
					animation.Play("smg_win");
					break;
				case GripWeaponType.RIFLE:
					animation.Play("rifle_win");
					break;
				case GripWeaponType.ROCKET_LAUNCHER:
					animation.Play("bazooka_win");
					break;
				default:
					break;
				}
			}

			var param = new CameraRoot.CameraParameters();
			param.InitForTransition(animation.transform.FindChild("CameraDummy").gameObject, 0.5f, InterpolateType.LineMove);
			CameraRoot.BindCamera(param, true);

			var fov = new CameraRoot.CameraFovParameters();
			// Every FOV value is 45 and the zoom range is zero, so the view stays fixed during the
			// sequence.
			fov.PhoneFOV = 45f;
			fov.TabletFOV = 45f;
			fov.PhoneZoomedFOV = 45f;
			fov.TabletZoomedFOV = 45f;
			fov.TimeInterpolate = 0.5f;
			fov.MinZoomNumber = 0.0f;
			fov.MaxZoomNumber = 0.0f;
			CameraRoot.BindCameraFOV(fov, true);

			_lastFiredMuzzleFlashIdx = -1;
			_winAnimationTimeline = 0f;
		}

		public override void Tick()
		{
			if (WinLoseConditionChecker.IsLevelWin && PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.MACHINE_GUN)
			{
				_winAnimationTimeline += Time.deltaTime;

				// At most one shot fires per frame: with times {0.5, 0.8} and the timeline already
				// at 0.9, index 0 fires this frame and index 1 the next.
				if (_lastFiredMuzzleFlashIdx + 1 < Beh.Params.WinAnimationMuzzleFlashes.SeconsAfterStart.Length
					&& _winAnimationTimeline > Beh.Params.WinAnimationMuzzleFlashes.SeconsAfterStart[_lastFiredMuzzleFlashIdx + 1])
				{
					_lastFiredMuzzleFlashIdx++;
					PlayerWeaponRoot.CurrentWeaponBehaviour.FakeShoot();
				}
			}
		}

		public override void Exit()
		{
			_isActive = false;
		}

		private void DoWinAnimation()
		{
			if (!_isActive)
			{
				return;
			}

			Beh._theModel.DoWinLoop(PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType);
		}

		private void DoLoseAnimation()
		{
			if (!_isActive)
			{
				return;
			}

			Beh._theModel.DoLoseLoop();
		}

		public override bool ReadyToChanngeCover { get { return true; } }
	}
}
