// Stand-in for the game server's client library (ZenmetorOn): an action is a request to the server
// that finishes once, with a result, and tells its listeners.
using System;

public enum ActionState
{
	NotStarted,
	Started,
	Finished
}

public class GameAction
{
	public event Action<GameAction> OnFinish;

	protected void RaiseFinish()
	{
		if (OnFinish != null)
		{
			OnFinish(this);
		}
	}
}

/// <summary>
/// How an action ended.
/// </summary>
public class ZenmetorOnActionResult
{
	public enum ErrorType
	{
		None,
		Error
	}

	public ErrorType Error;

	public bool Success
	{
		get { return Error == ErrorType.None; }
	}
}

/// <summary>
/// An action that asks the server: Start sends the request, the reply finishes it.
/// </summary>
public class ZenmetorOnAction : GameAction
{
	public ActionState actionState { get; private set; }

	public ZenmetorOnActionResult Result { get; private set; }

	public virtual void Start()
	{
		actionState = ActionState.Started;
	}

	/// <summary>
	/// Called once, when the action finishes.
	/// </summary>
	protected virtual void Release()
	{
	}

	/// <summary>
	/// Finishes with success when the server's reply succeeded, else with the given error.
	/// </summary>
	protected void CheckMessageAndFinish(ZenmetorOnActionResult.ErrorType errorType, bool succeeded, object response)
	{
		Finish(succeeded ? ZenmetorOnActionResult.ErrorType.None : errorType);
	}

	protected void Finish(ZenmetorOnActionResult.ErrorType error)
	{
		if (actionState > ActionState.Started)
		{
			return;
		}
		actionState = ActionState.Finished;
		Result = new ZenmetorOnActionResult { Error = error };
		Release();
		RaiseFinish();
	}
}
