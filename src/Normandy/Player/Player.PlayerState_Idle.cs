namespace Normandy.Player
{
	/// <summary>
	/// The player at a vantage point in a pose: the pose's camera, aiming, and the level's end, death,
	/// a move or a new pose taken up in that order.
	/// </summary>
	internal class State_IDLE : PlayerState_ShootingCommon
	{
		public override void Enter()
		{
			Beh.InScope = Pose == EPose.SCOPE;
			PlayerRoot.IsInCover = Pose == EPose.COVER;
			Beh.BindCamera(Beh.Params.CameraBindForCurrentPoseAndCoverType(Pose, Beh.CurrentVP.CoverType));
		}

		public override void Tick()
		{
			var levelFinished = CommonCheck_LevelFinished();
			if (!levelFinished)
			{
				ProcessAimingWithTouch();
			}

			UpdateModelLookByAiming();

			if (levelFinished)
			{
				DoPreLevelFinished();
				return;
			}

			if (CommonCheck_Death() || CommonCheck_Move())
			{
				return;
			}

			CommonCheck_Cover();
		}
	}
}
