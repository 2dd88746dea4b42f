/*
 * Runs the weapon distort animation, then returns to idle. While scoped, the camera is rebound to
 * the normal-pose binding for the duration and restored to the scope binding in Exit. Tick keeps
 * aiming and checks, in order, animation finished, level finished, death, move and cover; the
 * first that applies ends the tick.
 */
using UnityEngine;
using Normandy.MiniWeapon.Logic.Projectile.Logic.Bullet;

namespace Normandy.Player
{
	internal class State_DISTORT : PlayerState_ShootingCommon
	{
		private bool _reloadSequenceFinished;
		private bool _wasScope;

		public override void Enter()
		{
			_reloadSequenceFinished = false;

			_wasScope = Pose == EPose.SCOPE;
			if (_wasScope)
			{
				var normalBind = Beh.Params.CameraBindForCurrentPoseAndCoverType(EPose.NORMAL, Beh.CurrentVP.CoverType);
				Beh.BindCamera(normalBind);
			}

			PushScope();
			Beh.FriendlyFire = false;
			Beh._theModel.DoDistort(_wasScope, () => { _reloadSequenceFinished = true; }, CoverTypeForCurrentPose, PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, PlayerWeaponRoot.CurrentWeaponBehaviour.DistortTime);
			GameMessenger.Send(GameMessenger.Messages.PlayerStartDistortWeapon);
		}

		public override void Tick()
		{
			var levelFinished = CommonCheck_LevelFinished();
			if (!levelFinished)
			{
				ProcessAimingWithTouch();
			}

			UpdateModelLookByAiming();

			if (_reloadSequenceFinished)
			{
				ChangeStateToIdle(Pose);
				return;
			}

			if (levelFinished)
			{
				DoPreLevelFinished();
				return;
			}

			if (CommonCheck_Death())
			{
				return;
			}

			if (CommonCheck_Move())
			{
				return;
			}

			if (CommonCheck_Cover())
			{
				return;
			}
		}

		public override void Exit()
		{
			PopScope();

			if (_wasScope)
			{
				var scopeBind = Beh.Params.CameraBindForCurrentPoseAndCoverType(EPose.SCOPE, Beh.CurrentVP.CoverType);
				Beh.BindCamera(scopeBind);
			}

			// Listeners learn whether the animation completed or the state was left early.
			GameMessenger.Send(GameMessenger.Messages.PlayerCompleteDistortWeapon, _reloadSequenceFinished);
		}

		public override bool ReadyToChanngeCover { get { return true; } }
	}
}
