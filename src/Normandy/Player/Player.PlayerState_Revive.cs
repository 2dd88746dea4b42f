namespace Normandy.Player
{
	/// <summary>
	/// The player gets up the way he fell (the death type is the state's parameter), then reports
	/// the revive and goes to idle.
	/// </summary>
	internal class State_REVIVE : PlayerState_ShootingCommon
	{
		private bool _finished;

		public override void Enter()
		{
			_finished = false;
			Beh.NeedFreezeEndlessMultiplier = false;
			Beh._theModel.DoRevive((PlayerAnimatedModel.EDeathType)Param, () => { _finished = true; });
		}

		public override void Tick()
		{
			if (_finished)
			{
				GameMessenger.Send(GameMessenger.Messages.PlayerFinishedRevive);
				ChangeStateToIdle(Pose);
			}
		}

		public override bool ReadyToChanngeCover { get { return false; } }
	}
}
