/*
 * Plays the player's death animation and waits for revival. Enter picks a sitting death in sitting
 * cover and a lying death otherwise, overrides both with a ragdoll death when the death reason is
 * an explosion, starts the animation, rebinds the camera and notifies listeners. Tick moves to the
 * revive state only once the animation callback has fired and the player is alive again, passing
 * the same death type.
 */
using System;

namespace Normandy.Player
{
	internal class State_DEATH : PlayerState_ShootingCommon
	{
		private bool _deathFinished;
		private PlayerAnimatedModel.EDeathType _deathType = PlayerAnimatedModel.EDeathType.LieDeath;

		public override void Enter()
		{
			_deathFinished = false;
			MainSingleton.SoundManager.PauseMusic(2f);
			_deathType = Pose == EPose.COVER && Beh.CurrentVP.CoverType == VantagePoint.CoverTypeEnum.CoverSitting
				? PlayerAnimatedModel.EDeathType.SitDeath
				: PlayerAnimatedModel.EDeathType.LieDeath;

			if (PlayerRoot.DeathReason != null && PlayerRoot.DeathReason.explosion)
			{
				_deathType = PlayerAnimatedModel.EDeathType.RagdollDeath;
			}

			Beh._theModel.DoDeath(
				PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.Type,
				_deathType,
				() =>
					{
						_deathFinished = true;

						GameMessenger.Send(GameMessenger.Messages.PlayerFallen);
					});

			GameMessenger.Send(GameMessenger.Messages.PlayerEndShooting);

			Beh.NeedFreezeEndlessMultiplier = true;
			Beh.BindCamera(Beh.Params.CameraBindForFinishedLevel());
			var vpRot = Beh.CurrentVP.transform.rotation;

			Beh.UpdateModelLookDirection(Beh.transform.forward, Beh.Params.AimingParameters);
			Beh.SetLookingTransformRotation(vpRot);
		}

		public override void Tick()
		{
			if (PlayerRoot.IsAlive && _deathFinished)
			{
				Beh.ChangeState<State_REVIVE>(Pose, _deathType);
			}
		}

		public override void Exit()
		{
		}

		public override bool ReadyToChanngeCover { get { return false; } }
	}
}
