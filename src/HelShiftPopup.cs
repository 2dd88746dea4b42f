/*
 * Opens the help screen through HelpShiftHelper with the player's ZenmetorOn id. When the id is
 * already stored, Open goes there directly and returns null without showing a popup. Otherwise a
 * wait popup appears while a GetPlayerIdAction runs on the ZenmetorOn queue.
 */
using UnityEngine;
using System.Collections;

public class HelShiftPopup : PleaseWaitPopup
{
    private GetPlayerIdAction _getPlayerIdAction;

    public static HelShiftPopup Open()
    {
        if (string.IsNullOrEmpty(MainSingleton.PlayerData.ZenmetorOnPlayerId))
        {
            // The null cast selects the string overload of the generic Open.
            return Open<HelShiftPopup>((string)null);
        }
        HelpShiftHelper.Open(MainSingleton.PlayerData.ZenmetorOnPlayerId);
        return null;
    }

    override protected void OnActivate()
    {
        base.OnActivate();
        _getPlayerIdAction = new GetPlayerIdAction();
        _getPlayerIdAction.OnFinish += Handle_GetPlayerIdOnFinish;
        ZenmetorOnHandler.Queue.StartUniqueAction<GetPlayerIdAction>(_getPlayerIdAction);
    }

    private void Handle_GetPlayerIdOnFinish(GameAction cmd)
    {
        // Closes and unhooks the handler before acting, then reads the stored id again on success
        // or shows the no-network popup on failure.
        Close();
        UnHandleAction();
        ZenmetorOnAction result = cmd as ZenmetorOnAction;
        if (result.Result.Success)
        {
            HelpShiftHelper.Open(MainSingleton.PlayerData.ZenmetorOnPlayerId);
        }
        else
        {
            MainSingleton.NUI.ShowNoNetworkPopup();
        }
    }

    private void UnHandleAction()
    {
        ZenmetorOnActionQueue.UnHandleAction<GetPlayerIdAction>(ref _getPlayerIdAction, Handle_GetPlayerIdOnFinish);
    }

    private void OnDestroy()
    {
        // Unhooks the handler so a finish arriving later does not call back into a destroyed
        // popup.
        UnHandleAction();
    }
}
