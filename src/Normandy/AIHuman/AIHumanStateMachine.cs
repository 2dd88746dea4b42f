namespace Normandy.AIHuman
{
	/// <summary>
	/// A state of a soldier's mind.
	/// </summary>
	public abstract class AIHumanState
	{
		protected AIHumanBehaviour Owner;

		/// <summary>
		/// Whether other soldiers may shoot at him in this state.
		/// </summary>
		public virtual bool IsValidAITarget
		{
			get { return true; }
		}

		public virtual void Enter(AIHumanBehaviour owner)
		{
			Owner = owner;
		}

		public virtual void Update()
		{
		}

		public virtual void Exit()
		{
		}
	}

	/// <summary>
	/// Runs a soldier's states one at a time.
	/// </summary>
	public class AIHumanStateMachine
	{
		private readonly AIHumanBehaviour _owner;

		public AIHumanStateMachine(AIHumanBehaviour owner)
		{
			_owner = owner;
		}

		public AIHumanState CurrentState
		{
			get; private set;
		}

		public bool IsValidAITarget
		{
			get { return CurrentState == null || CurrentState.IsValidAITarget; }
		}

		public void ChangeState(AIHumanState state)
		{
			if (CurrentState != null)
			{
				CurrentState.Exit();
			}
			CurrentState = state;
			state.Enter(_owner);
		}

		public void Update()
		{
			if (CurrentState != null)
			{
				CurrentState.Update();
			}
		}

		public string DebugLabel()
		{
			return CurrentState != null ? CurrentState.GetType().Name : "NONE";
		}
	}
}
