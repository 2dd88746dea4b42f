/*
 * Tracks per-player analytics values in one singleton instance, exposed through static properties
 * that go through Instance. The constructor loads the persisted values from StorageHelper. Setters
 * of persisted values update the field and queue a write with StorageManagerCached.WriteCached;
 * within this class only IncreaseSessionNumber calls Flush. Push payload, navigation, spent energy
 * and the offer placement live only in memory. Per-mission started and completed counters have no
 * fields and are read from and written to storage on every call, under a key built from the
 * mission ID, while Save stores the accumulated play time.
 */
using UnityEngine;
using Direct.Statistics;
using System;
using Tanks.TankInventory;
using Direct.PersistentContainers;


public class GameStatisticAnalytics : Singleton<GameStatisticAnalytics>
{
	private const string TOTAL_MONEY_SPEND_FILENAME = "Player.TotalMoneySpend";
	private const string TOTAL_TIME_IN_GAME_FILENAME = "Player.TotalTimeInGame";
	private const string TOTAL_IAP_COUNT_BOUGHT_FILENAME = "Player.TotalIAPAmountBought";
	private const string TUTORIAL_STARTED_FILENAME = "Player.IsTutorialStarted";
	private const string SESSION_NUMBER = "Player.SessionNumber";
	private const string TUTORIAL_STEPNAME_FILENAME = "Player.TutorialStepName";
	private const string LAST_PLAYED_MISSION_TYPE_FILENAME = "Player.LastPlayedMissionType";
	private const string LAST_PLAYED_MISSION_TIER_FILENAME = "Player.LastPlayedMissionTier";
	private const string LAST_PLAYED_MISSION_COUNTER_FILENAME = "Player.LastPlayedMissionCounter";
	private const string LAST_PLAYED_HEROIC_MISSION_FILENAME = "Player.LastPlayedHeroicMission";
	private const string LAST_PLAYED_MISSION_FILENAME = "Player.LastPlayedMission2";
	private const string LAST_REGION_NUMBER_IN_PROGRESS_FILENAME = "Player.LastRegionNumberInProgress";
	private const string LAST_REGION_NUMBER_IN_PROGRESS_FOR_LADDER_FILENAME = "Player.LastRegionNumberInProgressForLadder";
	/// <summary>
	/// Format strings: {0} is replaced with the mission ID, so ID "m7" gives
	/// "Player.Mission_m7_CompletedCount".
	/// </summary>
	private const string MISSION_COMPLETED_FILENAME = "Player.Mission_{0}_CompletedCount";
	private const string MISSION_STARTED_FILENAME = "Player.Mission_{0}_StartedCount";
	
	private int _totalMoneySpendInUSCent;
	/// <summary>
	/// Holds play time from earlier runs only; TotalTimeInGame adds the current run's time on read.
	/// </summary>
	private double _totalTimeInGame;
	private int _totalIAPAmountBought;
	
	private int _lastSpendEnergy;
	private bool _isTutorialStarted;
	private int _sessionNumber;
	/// <summary>
	/// Not persisted and false on construction, so IncreaseSessionNumber counts at most one session
	/// per instance.
	/// </summary>
	private bool _sessionStarted;
	
	private MissionData _lastPlayedMission;
	private int _lastRegionNumberInProgress;
	private int _lastRegionNumberInProgressForLadder;
	private CVAOfferPlacement _currentCVAOfferPlacement;
	
	// Kontagent: payload parameters to track push notification
	private string _pushContent = string.Empty;
	private string _pushText = string.Empty;
	
	// Kontagent: payload parameters to track navigation
	private string _originNavigation = string.Empty;
	private string _destinationNavigation = string.Empty;
	private string _tutorialStepName = string.Empty;
	private string _lastPlayedMissionType = string.Empty;
	private string _lastPlayedMissionTier = string.Empty;
	private string _lastPlayedMissionCounter = string.Empty;
	private string _lastPlayedHeroicMission = string.Empty;
	
	public GameStatisticAnalytics()
	{
		// Each read falls back to the given default when nothing is stored under that key, so a
		// first launch starts from zeros, false, empty strings and a null last mission.
		_isTutorialStarted = StorageHelper.ReadBool(TUTORIAL_STARTED_FILENAME, false);
		_tutorialStepName = StorageHelper.ReadString(TUTORIAL_STEPNAME_FILENAME, string.Empty);
		_totalMoneySpendInUSCent = StorageHelper.ReadInt(TOTAL_MONEY_SPEND_FILENAME, 0);
		_totalTimeInGame = StorageHelper.ReadDouble(TOTAL_TIME_IN_GAME_FILENAME, 0);
		_totalIAPAmountBought = StorageHelper.ReadInt(TOTAL_IAP_COUNT_BOUGHT_FILENAME, 0);
		_lastPlayedMission = StorageHelper.ReadXml<MissionData>(LAST_PLAYED_MISSION_FILENAME, null);
		_lastPlayedMissionType = StorageHelper.ReadString(LAST_PLAYED_MISSION_TYPE_FILENAME, string.Empty);
		_lastPlayedMissionTier = StorageHelper.ReadString(LAST_PLAYED_MISSION_TIER_FILENAME, string.Empty);
		_lastPlayedMissionCounter = StorageHelper.ReadString(LAST_PLAYED_MISSION_COUNTER_FILENAME, string.Empty);
		_lastPlayedHeroicMission = StorageHelper.ReadString(LAST_PLAYED_HEROIC_MISSION_FILENAME, string.Empty);
		_lastRegionNumberInProgress = StorageHelper.ReadInt(LAST_REGION_NUMBER_IN_PROGRESS_FILENAME, 0);
		_lastRegionNumberInProgressForLadder = StorageHelper.ReadInt(LAST_REGION_NUMBER_IN_PROGRESS_FOR_LADDER_FILENAME, 0);
		_sessionNumber = StorageHelper.ReadInt(SESSION_NUMBER, 0); 
		
		// None of these fields is written to storage anywhere in this class, so each run starts
		// them empty.
		_lastSpendEnergy = 0;
		_pushContent = string.Empty;
		_pushText = string.Empty;
		_originNavigation = string.Empty;
		_destinationNavigation = string.Empty;
	}
	
	public static int TotalMoneySpendInUSCent
	{
		get
		{
			return Instance._totalMoneySpendInUSCent;
		}
		set
		{
			Instance._totalMoneySpendInUSCent = value;
			// The field is updated before the cached write, so the getter returns the new value
			// straight from the field whatever the cache does.
			StorageManagerCached.WriteCached(TOTAL_MONEY_SPEND_FILENAME, Instance._totalMoneySpendInUSCent);
		}
	}
	
	public static double TotalTimeInGame
	{
		get
		{
			// Adds seconds since startup to the stored total: stored 1000 with 250 elapsed returns
			// 1250.
			return Instance._totalTimeInGame + Time.realtimeSinceStartup;
		}
	}
	
	public static double TimeInGameSinceStartup
	{
		get
		{
			return Time.realtimeSinceStartup;
		}
	}
	
	public static int TotalIAPAmountBought
	{
		get
		{
			return Instance._totalIAPAmountBought;
		}
		set
		{
			Instance._totalIAPAmountBought = value;
			StorageManagerCached.WriteCached(TOTAL_IAP_COUNT_BOUGHT_FILENAME, Instance._totalIAPAmountBought);
		}
	}
	
	public static int LastSpendEnery
	{
		get
		{
			return Instance._lastSpendEnergy;
		}
		set
		{
			Instance._lastSpendEnergy = value;
		}
	}
	
	public static bool IsTutorialStarted
	{
		get
		{
			return Instance._isTutorialStarted;
		}
		set
		{
			Instance._isTutorialStarted = value;
			StorageManagerCached.WriteCached(TUTORIAL_STARTED_FILENAME, Instance._isTutorialStarted);
		}
	}
	
	public static int SessionNumber
	{
		get
		{
			return Instance._sessionNumber;
		}
		set
		{
			Instance._sessionNumber = value;
            StorageManagerCached.WriteCached(SESSION_NUMBER, Instance._sessionNumber);
		}
	}
	
	public static void IncreaseSessionNumber()
	{
		// Guarded by _sessionStarted, so repeated calls in one run increment only once: stored 4
		// becomes 5, and later calls leave it at 5. The increment goes through the SessionNumber
		// setter, which queues the write, and Flush follows so the new number is not left only in
		// the cache.
		if (Instance._sessionStarted == false)
		{
			Instance._sessionStarted = true; // to make sure only 1 session is logged
			SessionNumber++;
            StorageManagerCached.Flush();
		}
	}
	
	public static string PushContent
	{
		get
		{
			return Instance._pushContent;
		}
		set
		{
			Instance._pushContent = value;
		}
	}
	
	public static string PushText
	{
		get
		{
			return Instance._pushText;
		}
		set
		{
			Instance._pushText = value;
		}
	}
	
	public static string OriginNavigation
	{
		get
		{
			return Instance._originNavigation;
		}
	}
	
	public static string DestinationNavigation
	{
		get
		{
			return Instance._destinationNavigation;
		}
	}
	
	public static void SetNavigation(string destinationNavigation)
	{
		// The previous destination becomes the origin: after SetNavigation("Shop") then
		// SetNavigation("Map"), origin is "Shop" and destination "Map"; on the first call origin
		// takes the empty initial value.
		Instance._originNavigation = Instance._destinationNavigation;
		Instance._destinationNavigation = destinationNavigation;
	}

	public static string TutorialStepName
	{
		get
		{
			return Instance._tutorialStepName;
		}
		set
		{
			Instance._tutorialStepName = value;
			StorageManagerCached.WriteCached(TUTORIAL_STEPNAME_FILENAME, Instance._tutorialStepName);
		}
	}
	
	public static string LastPlayedMissionType
	{
		get
		{
			return Instance._lastPlayedMissionType;
		}
		// Private, so the value changes only through the LastPlayedMission setter, which keeps it
		// in step with the stored mission.
		private set
		{
			Instance._lastPlayedMissionType = value;
			StorageManagerCached.WriteCached(LAST_PLAYED_MISSION_TYPE_FILENAME, value);
		}
	}
	
	public static string LastPlayedMissionTier
	{
		get
		{
			return Instance._lastPlayedMissionTier;
		}
		private set
		{
			Instance._lastPlayedMissionTier = value;
			StorageManagerCached.WriteCached(LAST_PLAYED_MISSION_TIER_FILENAME, value);
		}
	}
	
	public static string LastPlayedMissionCounter
	{
		get
		{
			return Instance._lastPlayedMissionCounter;
		}
		private set
		{
			Instance._lastPlayedMissionCounter = value;
			StorageManagerCached.WriteCached(LAST_PLAYED_MISSION_COUNTER_FILENAME, value);
		}
	}
	
	public static string LastPlayedHeroicMission
	{
		get
		{
			return Instance._lastPlayedHeroicMission;
		}
		private set
		{
			Instance._lastPlayedHeroicMission = value;
			StorageManagerCached.WriteCached(LAST_PLAYED_HEROIC_MISSION_FILENAME, value);
		}
	}
	
	public static MissionData LastPlayedMission
	{
		get
		{
			return Instance._lastPlayedMission;
		}
		set
		{
			Instance._lastPlayedMission = value;
			// Type, tier and counter are derived from the mission even when it is null, and each
			// private setter persists its own value.
			LastPlayedMissionType = GameAnalytics.KontagentMissionType(value);
			LastPlayedMissionTier = GameAnalytics.KontagentMissionTier(value);
			LastPlayedMissionCounter = GameAnalytics.KontagentMissionCounter(value);
			String heroicMissionStr = String.Empty;
			if (value != null)
			{
				// The heroic mission name is filled only for the two heroic classes and only when
				// every lookup succeeds; any missing piece leaves it empty, which still overwrites
				// the previously stored name.
				if (value.Class == MissionClass.HEROIC_DAILY || value.Class == MissionClass.HEROIC_ELITE)
				{
					if (MainSingleton.Exists && MainSingleton.LevelProgression != null)
					{
						HeroicEventProgressionInformation heroicProgress = MainSingleton.LevelProgression.GetHeroicEventProgressInfo(value.HeroicEventId);
						if (heroicProgress != null)
						{
							// Matches the event config by comparing its ID with the event name
							// held in the progress info; no match leaves heroicEventData null and
							// the name empty.
							HeroicEventData heroicEventData = Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items.Find(eventData => eventData.HeroicEventID == heroicProgress.HeroicEventName);
							if (heroicEventData != null)
							{
								if (heroicEventData.MissionsList != null)
								{
									// progress indexes MissionsList and must satisfy 0 <= progress
									// < Length: with three missions, progress 2 picks the third
									// name and progress 3 leaves the name empty.
									if (heroicEventData.MissionsList.Length > heroicProgress.progress)
									{
										if (heroicProgress.progress >= 0)
										{
											heroicMissionStr = heroicEventData.MissionsList[heroicProgress.progress];
										}
									}
								}
							}
						}
					}
				}
			}
			LastPlayedHeroicMission = heroicMissionStr;
			// The mission itself is stored as a whole, and the constructor reads it back with
			// ReadXml.
			StorageManagerCached.WriteCached(LAST_PLAYED_MISSION_FILENAME, value);
		}
	}
	
	public static int LastRegionNumberInProgress
	{
		get
		{
			return Instance._lastRegionNumberInProgress;
		}
		set
		{
			Instance._lastRegionNumberInProgress = value;
			StorageManagerCached.WriteCached(LAST_REGION_NUMBER_IN_PROGRESS_FILENAME, value);
		}
	}
	
	public static int LastRegionNumberInProgressForLadder
	{
		get
		{
			return Instance._lastRegionNumberInProgressForLadder;
		}
		set
		{
			Instance._lastRegionNumberInProgressForLadder = value;
			StorageManagerCached.WriteCached(LAST_REGION_NUMBER_IN_PROGRESS_FOR_LADDER_FILENAME, value);
		}
	}
	
	public static CVAOfferPlacement CurrentCVAOfferPlacement
	{
		get
		{
			return Instance._currentCVAOfferPlacement;
		}
		set
		{
			Instance._currentCVAOfferPlacement = value;
		}
	}
	
	/// <summary>
	/// Overwrites the stored count for one mission without reading it first.
	/// </summary>
	public static void SetMissionCompletedCount(string missionID, int count)
	{
		string completedCountName = string.Format(MISSION_COMPLETED_FILENAME, missionID);
		StorageManagerCached.WriteCached(completedCountName, count);
	}

	public static void AddMissionCompletedCount(string missionID, int count)
	{
		// Read-add-write on storage: stored 3 with count 1 writes 4, and a mission never stored
		// starts from 0.
		int currentCount = GetMissionCompletedCount(missionID);
		currentCount += count;
		SetMissionCompletedCount(missionID, currentCount);
	}
	
	public static int GetMissionCompletedCount(string missionID)
	{
		string completedCountName = string.Format(MISSION_COMPLETED_FILENAME, missionID);
		// Returns 0 for a mission whose counter was never stored.
		int completedCount = StorageHelper.ReadInt(completedCountName, 0);
		return completedCount;
	}
	
	public static void SetMissionStartedCount(string missionID, int count)
	{
		string startedCountName = string.Format(MISSION_STARTED_FILENAME, missionID);
		StorageManagerCached.WriteCached(startedCountName, count);
	}
	
	public static int GetMissionStartedCount(string missionID)
	{
		string startedCountName = string.Format(MISSION_STARTED_FILENAME, missionID);
		int startedCount = StorageHelper.ReadInt(startedCountName, 0);
		return startedCount;
	}
	
	public static void AddMissionStartedCount(string missionID, int count)
	{
		// Same read-add-write as the completed counter, on the started key.
		int currentCount = GetMissionStartedCount(missionID);
		currentCount += count;
		SetMissionStartedCount(missionID, currentCount);
	}
	
	/// <summary>
	/// Clears in-memory fields only; nothing is written to storage, and the session number, session
	/// flag, purchase count and offer placement keep their values.
	/// </summary>
	private void Reset()
	{
		_totalMoneySpendInUSCent = 0;
		_totalTimeInGame = 0;
		_lastSpendEnergy = 0;
		_isTutorialStarted = false;
		_pushContent = string.Empty;
		_pushText = string.Empty;
		_originNavigation = string.Empty;
		_destinationNavigation = string.Empty;
		_tutorialStepName = string.Empty;
		_lastPlayedMission = null;
		_lastPlayedMissionType = string.Empty;
		_lastPlayedMissionTier = string.Empty;
		_lastPlayedMissionCounter = string.Empty;
		_lastPlayedHeroicMission = string.Empty;
		_lastRegionNumberInProgress = 0;
		_lastRegionNumberInProgressForLadder = 0;
	}
    public static void Save()
    {
		// Writes the stored total plus this run's time. The field itself is not updated, so
		// calling Save twice in one run writes 1000 plus elapsed time each time rather than adding
		// the run twice.
		StorageManagerCached.WriteCached(TOTAL_TIME_IN_GAME_FILENAME, TotalTimeInGame);
    }
}
