/*
 * Decides from game messages and the player's hp statistic whether the running level is won or
 * lost, and announces the result through a ConditionMet message. The message handlers only set
 * flags. Update checks win, then level loss from a failed blocking, then player death, and records
 * which one it reported so it is not sent every frame. That record clears when the reported
 * condition stops holding, so a later change is reported again.
 */
using UnityEngine;

public class WinLoseConditionChecker : SingletonMonoBehaviour<WinLoseConditionChecker>
{
    enum ConditionReportedType
    {
        NONE,
        WIN_CONDITION,
        LEVEL_LOSE_CONDITION,
        LOSE_CONDITION
    }

    private bool _playerFallen;
    /// <summary>
    /// The condition Update last reported; NONE means none is pending, so the next condition that
    /// holds will be sent.
    /// </summary>
    private ConditionReportedType _isConditionMetAndReported;
    private bool _isBlockingFailed;
    private bool _isLastBlockingComplete;
    private bool _isLevelFinished;
    
    public static bool IsLevelFinished
    {
        // A failed blocking also makes the level read as finished; with no instance the result is
        // false.
        get { return SingletonMonoBehaviour<WinLoseConditionChecker>.Exists ? Instance._isLevelFinished || Instance.LoseLevelCondition() : false; }
    }

    protected override void Awake()
    {
        base.Awake();
        _isConditionMetAndReported = ConditionReportedType.NONE;
        _isBlockingFailed = false;
        _isLevelFinished = false;

        GameMessenger.Subscribe(GameMessenger.Messages.LastBlockingComplete, this);
        GameMessenger.Subscribe(GameMessenger.Messages.BlockingFailed, this);
        GameMessenger.Subscribe(GameMessenger.Messages.PlayerFinishedRevive, this);
        GameMessenger.Subscribe(GameMessenger.Messages.CurrentBlockingStarted, this);
        GameMessenger.Subscribe(GameMessenger.Messages.PlayerFallen, this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameMessenger.Unsubscribe(GameMessenger.Messages.LastBlockingComplete, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.BlockingFailed, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerFinishedRevive, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.CurrentBlockingStarted, this);
        GameMessenger.Unsubscribe(GameMessenger.Messages.PlayerFallen, this);
    }

	public static bool IsLevelWin
	{
		get { return SingletonMonoBehaviour<WinLoseConditionChecker>.Exists ? Instance.WinLevelCondition() : false; }
	}
	
	public void Update()
	{
		// The check order settles overlaps. A failed blocking blocks a win, since
		// WinLevelCondition needs _isBlockingFailed to be false. A dead player during a failed
		// blocking is reported as MissionFailed, not MissionFailedPlayerDead.
		if (_isConditionMetAndReported == ConditionReportedType.NONE)
		{
			if (WinLevelCondition())
			{
				_isConditionMetAndReported = ConditionReportedType.WIN_CONDITION;
				GameMessenger.Send(GameMessenger.Messages.ConditionMet, ResultConditionType.MissionWin);
			}
			else if (LoseLevelCondition())
			{
				_isConditionMetAndReported = ConditionReportedType.LEVEL_LOSE_CONDITION;
				GameMessenger.Send(GameMessenger.Messages.ConditionMet, ResultConditionType.MissionFailed);
			}
			else if (LoseCondition())
			{
				_isConditionMetAndReported = ConditionReportedType.LOSE_CONDITION;
				GameMessenger.Send(GameMessenger.Messages.ConditionMet, ResultConditionType.MissionFailedPlayerDead);
			}
		}
		else
		{
			// Example: after a death is reported, a revive clears _playerFallen, LoseCondition
			// turns false and the state returns to NONE, so a later win or a second death is
			// reported again.
			if (LoseCondition() == false && _isConditionMetAndReported == ConditionReportedType.LOSE_CONDITION ||
			    WinLevelCondition() == false && _isConditionMetAndReported == ConditionReportedType.WIN_CONDITION ||
			    LoseLevelCondition() == false && _isConditionMetAndReported == ConditionReportedType.LEVEL_LOSE_CONDITION)
			{
				_isConditionMetAndReported = ConditionReportedType.NONE;
			}
		}
    }

    public void OnLastBlockingComplete()
    {
        // The level is marked finished only when no condition is pending. With a death already
        // reported, OnPlayerFinishedRevive finishes it later using _isLastBlockingComplete.
        if (_isConditionMetAndReported == ConditionReportedType.NONE)
        {
            _isLevelFinished = true;
        }

        _isLastBlockingComplete = true;
        TutorialRoot.TryStartAfterSecondCombatTutorial();
    }

    public void OnPlayerFinishedRevive()
    {
        // The next death is reported only once the player has fallen again.
        _playerFallen = false;
        if (_isLastBlockingComplete)
        {
            _isConditionMetAndReported = ConditionReportedType.NONE;
            _isLevelFinished = true;
        }
    }

    public void OnBlockingFailed()
    {
        _isBlockingFailed = true;
    }

    public void OnCurrentBlockingStarted()
    {
        // A new blocking clears the finished flag, so a win needs the last blocking to complete
        // again.
        _isLevelFinished = false;
    }

    public void OnPlayerFallen()
    {
        _playerFallen = true;
    }

    private bool WinLevelCondition()
    {
        // Hp at exactly 0 blocks the win, but it also satisfies LoseCondition only when the player
        // has fallen.
        return _isBlockingFailed == false && _isLevelFinished && GameStatistic.GetValueInt("hp_player") > 0;
    }

    private bool LoseLevelCondition()
    {
        return _isBlockingFailed;
    }

    private bool LoseCondition()
    {
        // Both the fallen flag and hp at or below zero are needed, so hp reaching 0 without a
        // PlayerFallen message does not count as death.
        return _playerFallen && GameStatistic.GetValueInt("hp_player") <= 0;
    }
}
