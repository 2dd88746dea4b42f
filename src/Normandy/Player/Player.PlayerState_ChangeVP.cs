/*
 * Moves the player from the current vantage point to a neighbouring or explicitly given one. Enter
 * picks the target, computes start and finish positions and a travel speed, then
 * StartAnimationChangeVP may play a turn-in transition before the run-crouch loop; that
 * transition's callback sets _finishedPreMove so Tick starts stepping. Tick advances the body each
 * frame, and once it is within the model's slide distance it starts an exit transition whose
 * callback sets _finished. When _finished is seen the state returns to idle, and Exit pops the
 * scope and occupies the target point.
 */
using UnityEngine;
using Normandy.MiniWeapon.Logic.Projectile.Logic.Bullet;

namespace Normandy.Player
{
	internal class State_CHANGE_VP : PlayerState_ShootingCommon
	{
		/// <summary>
		/// Destination point; chosen in Enter and handed to OccupyVantagePoint in Exit.
		/// </summary>
		private VantagePoint _targetVP;

		private Vector3 _startPos;
		private Vector3 _finishPos;
		/// <summary>
		/// Unnormalised start-to-finish vector; its length sets the speed and its direction feeds
		/// the side test in StartAnimationChangeVP.
		/// </summary>
		private Vector3 _dirBase;

		private bool _isLeft;
		private bool _finished;
		/// <summary>
		/// False while a turn-in transition plays; Tick then places the body by root motion instead
		/// of stepping it toward the finish.
		/// </summary>
		private bool _finishedPreMove = true;

		/// <summary>
		/// Reference speed and segment length used to quantise travel time; see the speed formula
		/// in Enter.
		/// </summary>
		private float _baseSpeed = 3.75f;
		private float _baseLength = 2f;

		private float _speed = 2f;
		private float _length = 1f;

		private MoveType _moveType = MoveType.RUN_CROUCH_LEFT;
		private ETypeDirectionEnter _enterType;

		/// <summary>
		/// Set once the exit transition has been requested, so Tick requests it only once and
		/// switches to root-motion placement near the finish.
		/// </summary>
		private bool _startFinishing;

		/// <summary>
		/// Body rotation held during the run; replaced by the target point's rotation when
		/// finishing begins.
		/// </summary>
		private Quaternion _rotationTarget;

		private delegate void AnimationFunc(GripWeaponType weaponType, PlayerModel.AnimationEndedDelegate onEnd);

		private enum MoveType
		{
			RUN_CROUCH_LEFT,
			RUN_CROUCH_RIGHT,
			RUN_CROUCH_FORWARD
		}

		private enum BeginTransitionType
		{
			NONE,
			ROTATION_TO_RUN_CROUCH_LEFT,
			ROTATION_TO_RUN_CROUCH_RIGHT,
			ROTATION_TO_RUN_CROUCH
		}

		public override void Enter()
		{
			_finished = false;
			// The weapon of the point's blocking is installed as the player sets off to it.
			GameMessenger.Send(GameMessenger.Messages.PlayerStartArriveToVP);
			GameMessenger.Send(GameMessenger.Messages.PlayerStartMoveBetweenVantagePoints);
			PushScope();
			Beh.BindCamera(PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.TANK ? Beh.Params.TankChangeVPCameraBinding : Beh.Params.ChangeVPCameraBinding);
			Beh.FriendlyFire = false;

			// If Param is missing or of another type, _isLeft keeps the value it had from the
			// previous use of this state object.
			var param = Param as ChangeVPParam;
			if (param != null)
			{
				_isLeft = param.left;
			}

			if (_isLeft)
			{
				GameStatistic.AddValue("tut_move_left_counter", 1);
			}
			else
			{
				GameStatistic.AddValue("tut_move_right_counter", 1);
			}

			// An explicit strictVP overrides the neighbour lookup; otherwise the current point's
			// left or right neighbour is used.
			if (param != null && param.strictVP)
			{
				_targetVP = param.strictVP;
			}
			else if (_isLeft)
			{
				_targetVP = Beh.CurrentVP.LeftVantagePoint;
			}
			else
			{
				_targetVP = Beh.CurrentVP.RightVantagePoint;
			}

			MainSingleton.SoundManager.PlaySound(SoundManager.SOUND_CHANGE_VANTAGE_POINT, Beh.transform.position);

			_finishPos = Beh._theModel.GetTargtePosition(_targetVP, Pose == EPose.COVER);
			_startPos = Beh._theModel.transform.position;

			_dirBase = _finishPos - _startPos;

			_length = _dirBase.magnitude;
			// Distance is split into whole segments of _baseLength, at least one, so a short hop
			// still counts as one segment.
			var frames = Mathf.FloorToInt(_length / _baseLength);
			if (frames < 1)
			{
				frames = 1;
			}

			var baseSpeed = _baseSpeed;
			if (PlayerWeaponRoot.CurrentWeaponBehaviour.WeaponType == WeaponType.TANK)
			{
				baseSpeed = PlayerHelper.Config.TankChangeVPSpeed;
			}

			// Speed is scaled so travel time is frames * _baseLength / baseSpeed, a whole number
			// of segment times: with base 3.75 and length 5, frames = 2 and speed = 3.75 * 5 / 4 ≈
			// 4.69, about 1.07 s; length 1 gives frames 1 and speed 1.875; length 0 gives speed 0.
			_speed = baseSpeed * _length / (frames * _baseLength);

			// Entry direction is computed once here and used later by Tick to choose the finishing
			// transition.
			_enterType = Beh.CheckEnterType(_targetVP);
			_startFinishing = false;

			StartAnimationChangeVP();
		}

		/// <summary>
		/// Chooses the run direction, the held rotation and whether a turn-in transition must play
		/// first, then starts the animations.
		/// </summary>
		private void StartAnimationChangeVP()
		{
			// Reset to true so the no-transition path can move at once; only the transition
			// branches clear it.
			_finishedPreMove = true;
			// Sign tells which side of the current point's right axis the target lies on: positive
			// is to its right, negative to its left.
			var dotProduct = Vector3.Dot(Beh.CurrentVP.transform.right, _dirBase.normalized);

			if (_isLeft)
			{
				_moveType = MoveType.RUN_CROUCH_LEFT;
				_rotationTarget = Quaternion.LookRotation( Beh.CurrentVP.transform.forward + _targetVP.transform.forward );
			}
			else
			{
				_moveType = MoveType.RUN_CROUCH_RIGHT;
				_rotationTarget = Quaternion.LookRotation( Beh.CurrentVP.transform.forward + _targetVP.transform.forward );
			}

			// A turn-in plays only when the run direction matches the target's side, e.g. moving
			// right with a positive dot; in cover it also depends on the current cover type, and
			// standing-left cover never turns in for a rightward move.
			var beginTransition = BeginTransitionType.NONE;
			if (Pose == EPose.COVER)
			{
				switch (Beh.CurrentVP.CoverType)
				{
				case VantagePoint.CoverTypeEnum.CoverSitting:
					if (_moveType == MoveType.RUN_CROUCH_RIGHT && dotProduct > 0)
					{
						beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH_RIGHT;
					}

					if (_moveType == MoveType.RUN_CROUCH_LEFT)
					{
						if (dotProduct < 0)
						{
							beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH_LEFT;
						}
					}
					else if (_moveType == MoveType.RUN_CROUCH_FORWARD)
					{
						beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH;
					}
					break;
				case VantagePoint.CoverTypeEnum.CoverStandingLeft:
					if (_moveType == MoveType.RUN_CROUCH_LEFT && dotProduct < 0)
					{
						beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH_LEFT;
					}
					break;
				case VantagePoint.CoverTypeEnum.CoverStandingRight:
					if (_moveType == MoveType.RUN_CROUCH_RIGHT)
					{
						if (dotProduct > 0)
						{
							beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH_RIGHT;
						}
					}
					else if (_moveType == MoveType.RUN_CROUCH_FORWARD)
					{
						beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH;
					}
					break;
				}
			}
			else
			{
				if (_moveType == MoveType.RUN_CROUCH_RIGHT && dotProduct > 0)
				{
					beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH_RIGHT;
				}

				if (_moveType == MoveType.RUN_CROUCH_LEFT && dotProduct < 0)
				{
					beginTransition = BeginTransitionType.ROTATION_TO_RUN_CROUCH_LEFT;
				}
			}

			// The run animation is captured so a transition callback can start it after the
			// turn-in ends.
			AnimationFunc moveDelegate = null;
			switch (_moveType)
			{
			case MoveType.RUN_CROUCH_FORWARD:
				moveDelegate = Beh._theModel.StartRunCrouchForward;
				break;
			case MoveType.RUN_CROUCH_LEFT:
				moveDelegate = Beh._theModel.StartRunCrouchLeft;
				break;
			case MoveType.RUN_CROUCH_RIGHT:
				moveDelegate = Beh._theModel.StartRunCrouchRight;
				break;
			default:
				break;
			}

			switch (beginTransition)
			{
			// Each transition branch holds Tick in pre-move until its callback sets
			// _finishedPreMove and starts the run loop.
			case BeginTransitionType.ROTATION_TO_RUN_CROUCH:
				{
					_finishedPreMove = false;
					Beh._theModel.DoTransitionRunCrouch(
						   PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
						   Pose == EPose.COVER ? Beh.CurrentVP.CoverType : VantagePoint.CoverTypeEnum.CoverNone,
						   () =>
							{
									_finishedPreMove = true;
									moveDelegate(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, null);
							});

					break;
				}
			case BeginTransitionType.ROTATION_TO_RUN_CROUCH_LEFT:
				{
					_finishedPreMove = false;
					Beh._theModel.DoTransitionRunCrouchLeft(
						   PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
						   Pose == EPose.COVER ? Beh.CurrentVP.CoverType : VantagePoint.CoverTypeEnum.CoverNone,
						   () =>
						   {
									_finishedPreMove = true;
									moveDelegate(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, null);
							});

					break;
				}
			case BeginTransitionType.ROTATION_TO_RUN_CROUCH_RIGHT:
				{
					_finishedPreMove = false;
					Beh._theModel.DoTransitionRunCrouchRight(
						   PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
						   Pose == EPose.COVER ? Beh.CurrentVP.CoverType : VantagePoint.CoverTypeEnum.CoverNone,
						   () =>
						   {
								   _finishedPreMove = true;
								   moveDelegate(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, null);
							   });

					break;
				}
			// No turn-in: the run loop starts immediately.
			default:
				moveDelegate(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, null);
				break;
			}
		}

		public override void Tick()
		{
			ProcessAimingWithTouch();

			// Taken before this frame's step, so the step below points at the finish.
			var dirToTarget = _finishPos - Beh.transform.position;

			// Finishing starts when the remaining squared distance falls below the model's slide
			// threshold, only after any turn-in has ended, and only once.
			if (_finishedPreMove && !_startFinishing && dirToTarget.sqrMagnitude < Beh._theModel.GetSqrtSlideMotionDistance())
			{
				if (Pose == EPose.COVER)
				{
					// In cover the exit animation depends on the target's cover type; standing
					// covers need ENTER_ROTATION_180 (or a forward run for standing-right),
					// otherwise nothing starts here and arrival is detected further down.
					switch (_targetVP.CoverType)
					{
					case VantagePoint.CoverTypeEnum.CoverStandingLeft:
						if (_enterType == ETypeDirectionEnter.ENTER_ROTATION_180)
						{
							Beh._theModel.DoTransitionFromRunCrouchLeft(
								PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
								_targetVP.CoverType,
								() =>
								{
									_finished = true;
								});
							_startFinishing = true;
						}
						break;
					case VantagePoint.CoverTypeEnum.CoverStandingRight:
						if (_moveType == MoveType.RUN_CROUCH_FORWARD)
						{
							Beh._theModel.DoTransitionFromRunCrouch(
								PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
								_targetVP.CoverType,
								() =>
								{
									_finished = true;
								});
							_startFinishing = true;
						}
						else if (_enterType == ETypeDirectionEnter.ENTER_ROTATION_180)
						{
							Beh._theModel.DoTransitionFromRunCrouchRight(
								PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
								_targetVP.CoverType,
								() =>
								{
									_finished = true;
								});
							_startFinishing = true;
						}
						break;
					case VantagePoint.CoverTypeEnum.CoverSitting:

						if (_moveType == MoveType.RUN_CROUCH_FORWARD)
						{
							Beh._theModel.DoTransitionFromRunCrouch(
								PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
								_targetVP.CoverType,
								() =>
								{
									_finished = true;
								});
							_startFinishing = true;
						}
						else if (_moveType == MoveType.RUN_CROUCH_LEFT)
						{
							Beh._theModel.DoTransitionFromRunCrouchLeft(
								PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
								_targetVP.CoverType,
								() =>
								{
									_finished = true;
								});
							_startFinishing = true;
						}
						else if (_moveType == MoveType.RUN_CROUCH_RIGHT)
						{
							Beh._theModel.DoTransitionFromRunCrouchRight(
								PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
								_targetVP.CoverType,
								() =>
								{
									_finished = true;
								});
							_startFinishing = true;
						}
						break;
					}
				}
				else
				{
					// Outside cover the matching run-crouch exit is played against no cover.
					if (_moveType == MoveType.RUN_CROUCH_LEFT)
					{
						Beh._theModel.DoTransitionFromRunCrouchLeft(
							PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
							VantagePoint.CoverTypeEnum.CoverNone,
							() =>
							{
									_finished = true;
							});
						_startFinishing = true;
					}
					else if (_moveType == MoveType.RUN_CROUCH_RIGHT)
					{
						Beh._theModel.DoTransitionFromRunCrouchRight(
							PlayerWeaponRoot.CurrentWeaponBehaviour.BaseWeaponData.GripType,
							VantagePoint.CoverTypeEnum.CoverNone,
							() =>
							{
									_finished = true;
							});
						_startFinishing = true;
					}
				}

				// Turn the model toward the target's forward over a duration scaled from the exit
				// animation's length.
				if (_targetVP != null)
				{
					_rotationTarget = _targetVP.transform.rotation;
					var animLength = Beh._theModel.TransitionEndAnimationLength(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, _targetVP.CoverType);
					Beh.UpdateModelLookDirection(_targetVP.transform.forward, 100.0f * animLength);
				}
			}

			// Step for this frame; at speed 4.69 and 0.02 s per frame that is about 0.094 units.
			var moveLen = _speed * Time.deltaTime;
			var progress = Beh._theModel.VantagePointAnimationProgress(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType);

			// Looking rotation is blended between the two points by the model's animation
			// progress.
			var lookRot = Quaternion.Lerp(Beh.CurrentVP.transform.rotation, _targetVP.transform.rotation, progress);
			if (!_startFinishing)
			{
				if (!_finishedPreMove)
				{
					// During the turn-in the body stays at the start, pushed toward the finish by
					// the root-motion distance so far, and rotates by the transition's progress.
					Beh.transform.position = _startPos + (_finishPos - _startPos).normalized * Beh.OffsetRootMotion.magnitude;
					Beh.transform.rotation = Quaternion.Lerp(Beh.CurrentVP.transform.rotation, _rotationTarget,
												Beh._theModel.TransitionBeginAnimationProgress(PlayerWeaponRoot.CurrentWeaponBehaviour.GripWeaponType, _targetVP.CoverType));
				}
				else
				{
					// Snaps to the finish when less than one step remains, so the exact-equality
					// test below can succeed instead of overshooting.
					if ((Beh.transform.position - _finishPos).sqrMagnitude < moveLen * moveLen)
					{
						Beh.transform.position = _finishPos;
					}
					else
					{
						Beh.transform.position += dirToTarget.normalized * moveLen;
					}

					Beh.transform.rotation = _rotationTarget;
				}
				Beh.UpdateModelLookDirection(Beh.transform.forward, Beh.Params.AimingParameters);
				Beh.SetLookingTransformRotation(lookRot);
			}
			else
			{
				// While the exit transition plays, the body is placed back from the finish by the
				// root-motion offset, letting the animation carry it the rest of the way.
				Beh.transform.position = _finishPos + (_startPos - _finishPos).normalized * Beh.OffsetRootMotion.magnitude;
			}

			// Arrival with no exit transition started ends the move directly.
			if (_finishedPreMove && !_startFinishing && Beh.transform.position == _finishPos)
			{
				_finished = true;
			}

			if (_finished)
			{
				var pose = Pose;
				// Arriving in cover pose at a point with no cover falls back to normal pose.
				if (Pose == EPose.COVER && _targetVP.CoverType == VantagePoint.CoverTypeEnum.CoverNone)
				{
					pose = EPose.NORMAL;
				}
				ChangeStateToIdle(pose);
			}
		}

		public override void Exit()
		{
			// Balances PushScope from Enter; the target is occupied here, so the player takes the
			// new point whenever this state is left.
			PopScope();
			Beh.OccupyVantagePoint(_targetVP, Pose == EPose.COVER);
		}

		/// <summary>
		/// Cover changes are refused while moving between points.
		/// </summary>
		public override bool ReadyToChanngeCover
		{
			get { return false; }
		}

		/// <summary>
		/// Hits are ignored during the move.
		/// </summary>
		public override void OnHit(HitDescriptor descr)
		{
		}
	}
}
