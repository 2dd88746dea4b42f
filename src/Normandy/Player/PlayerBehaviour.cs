using System;
using System.Collections.Generic;
using UnityEngine;

namespace Normandy.Player
{
	/// <summary>
	/// The player in a mission: a state machine running one state at a time (each state object is
	/// made once and reused), the vantage point the player holds, the body and where it looks, and
	/// the requests of the HUD (a move, a pose, the drag of the aim) that the states take up.
	/// </summary>
	public class PlayerBehaviour : MonoBehaviour
	{
		public PlayerParameters Params = new PlayerParameters();
		public PlayerAnimatedModel _theModel;
		/// <summary>
		/// Turned by the aim; the camera places hang under it.
		/// </summary>
		public Transform LookingTransform;
		public VantagePoint CurrentVP;
		public bool FriendlyFire;
		public bool NeedFreezeEndlessMultiplier;
		/// <summary>
		/// Whether the scope's view is up; the states that handle the weapon put it away
		/// (PushScope) and bring it back (PopScope).
		/// </summary>
		public bool InScope;
		public readonly Stack<bool> Scopes = new Stack<bool>();
		public ChangeVPParam MoveRequest;
		public EPose? PoseRequest;
		/// <summary>
		/// The aim's drag in pixels since the last frame.
		/// </summary>
		public Vector2 AimInput;

		private readonly Dictionary<Type, PlayerState_ShootingCommon> _states = new Dictionary<Type, PlayerState_ShootingCommon>();

		public PlayerState_ShootingCommon State
		{
			get; private set;
		}

		public PlayerAnimatedModel PlayerAnimatedModel
		{
			get { return _theModel; }
		}

		/// <summary>
		/// How far the animation has moved the body from the player's place.
		/// </summary>
		public Vector3 OffsetRootMotion
		{
			get { return _theModel.transform.localPosition; }
		}

		private void Start()
		{
			GameStatistic.SetValue(GameStatistic.PLAYER_HEALTH, Mathf.RoundToInt(MainSingleton.PlayerData.MaxHealth));
			if (State == null)
			{
				ChangeState<State_IDLE>(EPose.NORMAL, null);
			}
		}

		private void Update()
		{
			State.Tick();
		}

		private void OnHit(HitDescriptor hitDescriptor)
		{
			State.OnHit(hitDescriptor);
		}

		public void ChangeState<T>(EPose pose, object param) where T : PlayerState_ShootingCommon, new()
		{
			if (State != null)
			{
				State.Exit();
			}
			PlayerState_ShootingCommon next;
			if (!_states.TryGetValue(typeof(T), out next))
			{
				next = new T();
				_states[typeof(T)] = next;
			}
			next.Beh = this;
			next.Pose = pose;
			next.Param = param;
			State = next;
			next.Enter();
		}

		public void BindCamera(CameraRoot.CameraParameters parameters)
		{
			CameraRoot.BindCamera(parameters, false);
		}

		/// <summary>
		/// A run that goes against the way the point faces ends by turning round.
		/// </summary>
		public ETypeDirectionEnter CheckEnterType(VantagePoint vantagePoint)
		{
			return Vector3.Dot(vantagePoint.transform.position - transform.position, vantagePoint.transform.forward) < 0f
				? ETypeDirectionEnter.ENTER_ROTATION_180
				: ETypeDirectionEnter.ENTER_FORWARD;
		}

		/// <summary>
		/// The body turns toward the direction on the ground, at most the degrees a second.
		/// </summary>
		public void UpdateModelLookDirection(Vector3 direction, float degreesPerSecond)
		{
			direction.y = 0f;
			if (direction != Vector3.zero)
			{
				_theModel.transform.rotation = Quaternion.RotateTowards(_theModel.transform.rotation, Quaternion.LookRotation(direction), degreesPerSecond * Time.deltaTime);
			}
		}

		public void UpdateModelLookDirection(Vector3 direction, AimingParameters aiming)
		{
			UpdateModelLookDirection(direction, aiming.TurnSpeed);
		}

		public void SetLookingTransformRotation(Quaternion rotation)
		{
			LookingTransform.rotation = rotation;
		}

		public void OccupyVantagePoint(VantagePoint vantagePoint, bool cover)
		{
			CurrentVP = vantagePoint;
			transform.position = _theModel.GetTargtePosition(vantagePoint, cover);
			transform.rotation = vantagePoint.transform.rotation;
		}
	}
}
