using zenmetor.Gluon;

/// <summary>
/// Asks the game server for this player's id, which the client and the profile then keep.
/// </summary>
public class GetPlayerIdAction : ZenmetorOnAction
{
	public override void Start()
	{
		base.Start();
		Gluon.Instance.GetPlayerId(Handle_GetPlayerId);
	}

	private void Handle_GetPlayerId(GetPlayerIdMessage message)
	{
		if (message.succeeded)
		{
			ZenmetorOnHandler.PlayerId = message.playerId;
			MainSingleton.PlayerData.SetZenmetorOnPlayerId(message.playerId);
		}
		CheckMessageAndFinish(ZenmetorOnActionResult.ErrorType.Error, message.succeeded, message);
	}
}
