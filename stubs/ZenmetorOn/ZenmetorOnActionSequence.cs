// Stand-in for the game server's client library (ZenmetorOn): actions run one after another.
using System.Collections.Generic;

/// <summary>
/// Runs its actions in order; it fails with the first that fails, else succeeds when all are done.
/// </summary>
public class ZenmetorOnActionSequence : ZenmetorOnAction
{
	private readonly List<ZenmetorOnAction> _actions = new List<ZenmetorOnAction>();

	public void Add(ZenmetorOnAction action)
	{
		_actions.Add(action);
	}

	/// <summary>
	/// Whether the client is signed in to the server (it knows the player's id).
	/// </summary>
	protected bool CheckZenmetorOnState()
	{
		return !string.IsNullOrEmpty(ZenmetorOnHandler.PlayerId);
	}

	public override void Start()
	{
		base.Start();
		StartNext();
	}

	private void StartNext()
	{
		if (_actions.Count == 0)
		{
			Finish(ZenmetorOnActionResult.ErrorType.None);
			return;
		}
		ZenmetorOnAction action = _actions[0];
		_actions.RemoveAt(0);
		action.OnFinish += done =>
		{
			if (action.Result.Success)
			{
				StartNext();
			}
			else
			{
				Finish(action.Result.Error);
			}
		};
		action.Start();
	}
}
