/*
 * Throws a hand grenade in two animation phases. Enter creates a grenade with physics off, binds
 * it to a hand dummy, and starts the wind-up animation whose callback sets _endStartThrowGrenade.
 * Tick runs the common checks first and only then calls DoThrowGrenade, which aims at the
 * screen-centre hit point, fires the grenade, starts the follow-through animation whose callback
 * sets _finished, and consumes one grenade. Exit cancels pending animation callbacks and kills a
 * grenade that was never thrown.
 */
using UnityEngine;

namespace Normandy.Player
{
	internal class State_GRENADE_THROW : PlayerState_ShootingCommon
	{
		private bool _finished;

		private Grenade _grenade;
		/// <summary>
		/// Hand dummy the grenade follows until fired; its position is also the launch origin.
		/// </summary>
		private Transform _grenadeBindTranform;

		private bool _hasThrown;
		private bool _endStartThrowGrenade;

		public override void Enter()
		{
			_finished = false;
			_hasThrown = false;
			_endStartThrowGrenade = false;
			PushScope();
			Beh.FriendlyFire = false;

			_grenade = MainSingleton.ProjectileFactory.CreateGrenade();
			_grenade.EnablePhysics(false);

			var covType = Pose == EPose.COVER ? Beh.CurrentVP.CoverType : VantagePoint.CoverTypeEnum.CoverNone;

			// Standing-right cover throws with the left-hand dummy; every other case uses the
			// right.
			if (covType == VantagePoint.CoverTypeEnum.CoverStandingRight)
			{
				_grenadeBindTranform = Beh.PlayerAnimatedModel.GrenadeLeftBindDummy;
			}
			else
			{
				_grenadeBindTranform = Beh.PlayerAnimatedModel.GrenadeRightBindDummy;
			}

			_grenade.BindTo(_grenadeBindTranform);

			Beh.PlayerAnimatedModel.DoStartThrowGrenade(PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType, () =>
				{
					_endStartThrowGrenade = true;
				}, covType);

			GameMessenger.Send(GameMessenger.Messages.PlayerStartThrowGrenade);
			GameStatistic.AddValue("tut_grenade_throw", 1);
			AchievementsManager.UseGrenade();
		}

		public override void Tick()
		{
			var levelFinished = CommonCheck_LevelFinished();
			if (!levelFinished)
			{
				ProcessAimingWithTouch();
			}

			if (Pose == EPose.COVER)
			{
				float startAnimationPart = Beh.PlayerAnimatedModel.GetStartThrowGrenadeAnimationPart(PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType, Beh.CurrentVP.CoverType);
				float endAnimationPart = Beh.PlayerAnimatedModel.GetEndThrowGrenadeAnimationPart(PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType, Beh.CurrentVP.CoverType);
				// In cover the look part is half the start part before the throw, 0.5 minus half
				// the end part after it, and 0 once finished; a start part of 0.4 gives 0.2.
				float animPartToLook = _finished ? 0f : (!_hasThrown && !_endStartThrowGrenade) ? (startAnimationPart / 2f) : (0.5f - (endAnimationPart / 2f));

				UpdateModelLookByPart(animPartToLook);
			}
			else
			{
				UpdateModelLookByAiming();
			}

			if (_finished)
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

			// The throw happens only on a tick that passed every check above, and the flag is
			// cleared so it triggers once.
			if (_endStartThrowGrenade)
			{
				_endStartThrowGrenade = false;
				DoThrowGrenade();
			}
		}

		public override void Exit()
		{
			PopScope();
			// Stops the pending animation callback so it cannot set flags after the state is left.
			Beh.PlayerAnimatedModel.CancelDelegate();

			// A grenade still in hand is detached and destroyed rather than left bound to the
			// model.
			if (!_hasThrown)
			{
				_grenade.BindTo(null);
				_grenade.Kill();
			}

			GameMessenger.Send(GameMessenger.Messages.PlayerEndThrowGrenade);
		}

		private void DoThrowGrenade()
		{
			// Throws only while the grenade exists and is still parented to the dummy.
			if (_grenade && _grenade.transform.parent)
			{
				float maxDist = 15.0f;

				var dir = CameraRoot.ScreenCenterRay.direction;

				Vector3 targetPosition;

				Ray screenCenter = CameraRoot.ScreenCenterRay;
				var raycasts = Physics.RaycastAll(screenCenter, float.PositiveInfinity);

				RaycastHit hit;
				// Aims at the closest hit along the screen-centre ray; with none, at a point 15
				// units along it.
				if (Utils.ClosestRayCastHit(screenCenter.origin, raycasts, false, out hit, 4f))
				{
					targetPosition = hit.point;
				}
				else
				{
					targetPosition = screenCenter.origin + screenCenter.direction * maxDist;
				}

				// Direction runs from the hand to the aim point, so EndPosition below equals the
				// aim point.
				dir = targetPosition - _grenadeBindTranform.position;

				var playerGrenadeData = Utils.FindPlayerGrenadeData();

				var grenadeProjLaunchParams = new SerializableProjectileLaunchParameters();

				grenadeProjLaunchParams.StartPosition = _grenadeBindTranform.position;
				grenadeProjLaunchParams.EndPosition = _grenadeBindTranform.position + dir;
				grenadeProjLaunchParams.Damage1 = playerGrenadeData.Damage;
				grenadeProjLaunchParams.Damage2 = playerGrenadeData.TankDamage;
				grenadeProjLaunchParams.Range1 = playerGrenadeData.DamageRadius;
				grenadeProjLaunchParams.Range2 = playerGrenadeData.TankDamageRadius;
				grenadeProjLaunchParams.Owner = WeaponOwner.Player;
				grenadeProjLaunchParams.PowerExplosion = 30000f;
				grenadeProjLaunchParams.WeaponType = WeaponType.GRENADE;

				_grenade.Fire(grenadeProjLaunchParams);

				var covType = Pose == EPose.COVER ? Beh.CurrentVP.CoverType : VantagePoint.CoverTypeEnum.CoverNone;
				Beh.PlayerAnimatedModel.DoEndThrowGrenade(PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType, () =>
					{
						_finished = true;
					}, covType);

				// One grenade is consumed per throw that passes the check above.
				MainSingleton.PlayerData.GrenadesAmount--;
				GameAnalytics.ConsumableUsed("grenade");
				GameStatistic.AddValue("grenade_used_amount", 1);

				MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_PLAYER_THROW_GRENADE_VOICE);
			}

			_hasThrown = true;
		}

		public override bool ReadyToChanngeCover { get { return true; } }
	}
}
