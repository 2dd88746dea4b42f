using UnityEngine;

namespace Normandy.Player
{
	/// <summary>
	/// A state of the player's machine (PlayerBehaviour), with the checks and moves the states share.
	/// A hit takes health, less the suit's armour against the weapon, unless the state ignores hits.
	/// </summary>
	public class PlayerState_ShootingCommon
	{
		public PlayerBehaviour Beh;
		public EPose Pose;
		public object Param;

		public virtual void Enter()
		{
		}

		public virtual void Tick()
		{
		}

		public virtual void Exit()
		{
		}

		public virtual bool ReadyToChanngeCover
		{
			get { return true; }
		}

		public virtual void OnHit(HitDescriptor descr)
		{
			float damage = descr.damage * (1f - MainSingleton.PlayerData.GetDamageReduction(descr.weaponType) / 100f);
			GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, Mathf.Max(0, GameStatistic.GetValueInt(GameStatistic.PLAYER_HEALTH) - Mathf.RoundToInt(damage)));
			if (!PlayerRoot.IsAlive)
			{
				PlayerRoot.DeathReason = descr;
			}
		}

		protected VantagePoint.CoverTypeEnum CoverTypeForCurrentPose
		{
			get { return Pose == EPose.COVER ? Beh.CurrentVP.CoverType : VantagePoint.CoverTypeEnum.CoverNone; }
		}

		protected void PushScope()
		{
			Beh.Scopes.Push(Beh.InScope);
			Beh.InScope = false;
		}

		protected void PopScope()
		{
			Beh.InScope = Beh.Scopes.Pop();
		}

		/// <summary>
		/// The drag since the last frame turns the aim: across for the yaw, up and down for the pitch.
		/// </summary>
		protected void ProcessAimingWithTouch()
		{
			Vector2 drag = Beh.AimInput * Beh.Params.AimingParameters.Sensitivity;
			Beh.AimInput = Vector2.zero;
			Beh.LookingTransform.rotation = Quaternion.Euler(0f, drag.x, 0f) * Beh.LookingTransform.rotation * Quaternion.Euler(-drag.y, 0f, 0f);
		}

		protected void UpdateModelLookByAiming()
		{
			Beh.UpdateModelLookDirection(Beh.LookingTransform.forward, Beh.Params.AimingParameters);
		}

		/// <summary>
		/// The body looks between the aim (part 0) and the way the point faces (part 1).
		/// </summary>
		protected void UpdateModelLookByPart(float part)
		{
			Beh.UpdateModelLookDirection(Vector3.Slerp(Beh.LookingTransform.forward, Beh.CurrentVP.transform.forward, part), Beh.Params.AimingParameters);
		}

		protected void ChangeStateToIdle(EPose pose)
		{
			Beh.ChangeState<State_IDLE>(pose, null);
		}

		protected bool CommonCheck_LevelFinished()
		{
			return WinLoseConditionChecker.IsLevelFinished;
		}

		protected void DoPreLevelFinished()
		{
			Beh.ChangeState<State_FINISHED_LEVEL>(Pose, null);
		}

		protected bool CommonCheck_Death()
		{
			if (PlayerRoot.IsAlive)
			{
				return false;
			}
			Beh.ChangeState<State_DEATH>(Pose, null);
			return true;
		}

		/// <summary>
		/// Takes up the HUD's move; a move to no neighbour is dropped.
		/// </summary>
		protected bool CommonCheck_Move()
		{
			ChangeVPParam move = Beh.MoveRequest;
			Beh.MoveRequest = null;
			if (move == null || (move.strictVP ?? (move.left ? Beh.CurrentVP.LeftVantagePoint : Beh.CurrentVP.RightVantagePoint)) == null)
			{
				return false;
			}
			Beh.ChangeState<State_CHANGE_VP>(Pose, move);
			return true;
		}

		/// <summary>
		/// Takes up the HUD's pose when the state allows it; cover at a point with none is dropped.
		/// </summary>
		protected bool CommonCheck_Cover()
		{
			if (Beh.PoseRequest == null || !ReadyToChanngeCover)
			{
				return false;
			}
			EPose pose = Beh.PoseRequest.Value;
			Beh.PoseRequest = null;
			if (pose == EPose.COVER && !Beh.CurrentVP.ContainsCover())
			{
				return false;
			}
			ChangeStateToIdle(pose);
			return true;
		}
	}
}
