/*
 * Tracks the player's campaign progress: which missions were passed, progress per heroic event,
 * grind wins per region and a flag recording that grind was unlocked. The constructor reads all
 * four from storage, and Save writes all four back together. Region locks are worked out from
 * whether every story mission of the previous region is passed. Heroic events are chosen from
 * config by server time and region, and their missions are built on demand by cloning a base
 * mission. After a win, UpdateAfterWin routes by heroic id, grind class or regular mission, then
 * marks LastProgressionStatistics as a victory, so ReplaceLastProgressionStatistics must have been
 * called first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelProgression
{
    /// <summary>
    /// One entry per passed mission name; AddLevelToList skips names already present.
    /// </summary>
    private List<LevelProgressionInformation> _levels;

    /// <summary>
    /// One record per heroic event id, created or updated by SetEventoList.
    /// </summary>
    private List<HeroicEventProgressionInformation> _heroicEvents;

    /// <summary>
    /// One-way flag: once GrindJustUnLocked sets it, IsGrindLocked returns false from then on.
    /// </summary>
    private bool _wasGrindUnlocked;

    /// <summary>
    /// Indexed by region number; GrindProgressForRegion pads it so any non-negative index exists.
    /// Load replaces this initial list.
    /// </summary>
    private List<LevelProgression.GrindProgress> _grindRegionProgressions = new List<LevelProgression.GrindProgress>();

    public LevelProgression()
    {
        // Loading in the constructor means every other member works on the stored lists from the
        // start.
        this.Load();
    }

    /// <summary>
    /// Null until ReplaceLastProgressionStatistics runs; UpdateAfterWin writes through it without a
    /// check.
    /// </summary>
    public ProgressionStatistics LastProgressionStatistics { get; private set; }

    public int PassedLevelsCount
    {
        get
        {
            return (this._levels != null) ? this._levels.Count : 0;
        }
    }

    public bool IsGrindLocked()
    {
        // Grind stays locked only while all four hold: it was never unlocked, region 1 is locked
        // (some story mission of region 0 is not passed), the configured mission is not passed,
        // and not all missions are locked. Any one failing unlocks it.
        return !this._wasGrindUnlocked && this.IsRegionLocked(1) && !this.IsMissionPassed(PlayerHelper.Config.ShowGrindButtonAfterCompletingMission) && !MissionsHelper.AreAllMissionsLocked();
    }

    public bool GrindJustUnLocked()
    {
        bool result = false;
        // Returns true exactly once, on the first call after the lock lifts, and persists the flag
        // so later calls and sessions return false.
        if (!this._wasGrindUnlocked && !this.IsGrindLocked())
        {
            this._wasGrindUnlocked = true;
            this.Save();
            result = true;
        }
        return result;
    }

    private void Load()
    {
        // Each read passes an empty list as its default; the keys match those written by Save.
        this._levels = StorageHelper.ReadXml<List<LevelProgressionInformation>>("Level.Passed", new List<LevelProgressionInformation>());
        this._heroicEvents = StorageHelper.ReadXml<List<HeroicEventProgressionInformation>>("Events.Passed", new List<HeroicEventProgressionInformation>());
        this._grindRegionProgressions = StorageHelper.ReadXml<List<LevelProgression.GrindProgress>>("Region.GrindProgress", new List<LevelProgression.GrindProgress>());
        this._wasGrindUnlocked = StorageHelper.ReadBool("Region.GrindUnlocked", false);
    }

    /// <summary>
    /// Writes all four values every time, so a change to any one of them persists the whole set.
    /// </summary>
    private void Save()
    {
        StorageManagerCached.WriteCached("Level.Passed", this._levels);
        StorageManagerCached.WriteCached("Events.Passed", this._heroicEvents);
        StorageManagerCached.WriteCached("Region.GrindProgress", this._grindRegionProgressions);
        StorageManagerCached.WriteCached("Region.GrindUnlocked", this._wasGrindUnlocked);
    }

    /// <summary>
    /// Returns the highest region index whose flag is set. For example, with flags set for regions
    /// 0 and 2 it returns 2; with none set it returns 0, the same as region 0 alone.
    /// </summary>
    public int GetLastUnlockedRegion()
    {
        int result = 0;
        for (int i = 0; i < RegionsHelper.GetRegionsCount(); i++)
        {
            if (this.WasRegionMarkAsUnlocked(i))
            {
                result = i;
            }
        }
        return result;
    }

    public bool WasRegionMarkAsUnlocked(int regionNumber)
    {
        // Each region's unlock flag lives under its own key, separate from the four keys that Save
        // writes.
        string name = string.Format("Region_{0}.Unlocked", regionNumber);
        return StorageHelper.ReadBool(name, false);
    }

    public void MarkRegionAsUnlocked(int regionNumber)
    {
        string name = string.Format("Region_{0}.Unlocked", regionNumber);
        StorageManagerCached.WriteCached(name, true);
        this.Save();
    }

    /// <summary>
    /// Region n is locked while some story mission of region n-1 is not passed. Region 0 has
    /// previous -1, so it is never locked; a region past the last one is always locked. For
    /// example, if region 1 has 5 story missions and 4 are passed, region 2 is locked (4 &lt; 5). A
    /// previous region with no story missions gives 0 &lt; 0, which is unlocked.
    /// </summary>
    public bool IsRegionLocked(int regionNumber)
    {
        int lastRegionIndex = RegionsHelper.GetRegionsCount() - 1;
        int previousRegion = regionNumber - 1;
        bool result = previousRegion >= 0;
        if (previousRegion >= 0 && previousRegion <= lastRegionIndex)
        {
            List<MissionData> missionsData = Singleton<MissionsHelper>.Instance.GetMissionsData(previousRegion);
            List<MissionData> storyMissions = missionsData.FindAll((MissionData m) => m.Class == MissionClass.STORY);
            int passedCount = storyMissions.FindAll((MissionData m) => this.RetrieveLevelProgression(m.MissionName) != null).Count;
            result = (passedCount < storyMissions.Count);
        }
        return result;
    }

    public LevelProgressionInformation RetrieveLevelProgression(string missionName)
    {
        // Returns null when the mission has not been passed; the other checks in this class use
        // that null as "not passed".
        return this._levels.Find((LevelProgressionInformation lpi) => lpi.MissionName == missionName);
    }

    public bool IsMissionPassed(string missionName)
    {
        return this._levels.Find((LevelProgressionInformation lpi) => lpi.MissionName == missionName) != null;
    }

    public int GetPassedLevelsNumber(MissionClass missionClass)
    {
        // Each passed name is looked up in the full mission config to learn its class, then
        // counted if the class matches.
        return this._levels.FindAll((LevelProgressionInformation lpi) => Singleton<MissionsHelper>.Instance.MissionDatas.Find((MissionData m) => m.MissionName == lpi.MissionName).Class == missionClass).Count;
    }

    public MissionData GetLastCompletedLevel(int regionNumber, MissionClass missionClass, WeaponType weaponType)
    {
        RegionData regionByIndex = Singleton<RegionsHelper>.Instance.GetRegionByIndex(regionNumber);
        // An index with no region falls through as an empty region id to the overload below.
        string regionID = (regionByIndex != null) ? regionByIndex.RegionID : string.Empty;
        return this.GetLastCompletedLevel(regionID, missionClass, weaponType);
    }

    public MissionData GetLastCompletedLevel(string regionId, MissionClass missionClass, WeaponType weaponType)
    {
        MissionData result = null;
        List<MissionData> missionsData = Singleton<MissionsHelper>.Instance.GetMissionsData(regionId, missionClass, weaponType);
        if (missionsData != null && missionsData.Count > 0)
        {
            // "Last" means the last passed mission in config order, not the most recently passed
            // one.
            List<MissionData> passedMissions = missionsData.FindAll((MissionData m) => this._levels.FindIndex((LevelProgressionInformation l) => l.MissionName == m.MissionName) >= 0);
            if (passedMissions != null && passedMissions.Count > 0)
            {
                result = passedMissions[passedMissions.Count - 1];
            }
        }
        return result;
    }

    public MissionData GetFirstNotPassedLevel(string regionId, MissionClass missionClass, WeaponType weaponType)
    {
        MissionData result = null;
        List<MissionData> missionsData = Singleton<MissionsHelper>.Instance.GetMissionsData(regionId, missionClass, weaponType);
        if (missionsData != null && missionsData.Count > 0)
        {
            List<MissionData> passedMissions = missionsData.FindAll((MissionData m) => this._levels.FindIndex((LevelProgressionInformation l) => l.MissionName == m.MissionName) >= 0);
            int index = 0;
            if (passedMissions != null && passedMissions.Count > 0)
            {
                // The count of passed missions is used as a position in the config list, clamped
                // to the last entry. For example, with 5 missions and 2 passed it returns entry 2;
                // with all 5 passed it returns entry 4.
                index = Mathf.Clamp(passedMissions.Count, 0, missionsData.Count - 1);
            }
            result = missionsData[index];
        }
        return result;
    }

    public LevelProgression.GrindProgress GrindProgressForRegion(int regionNumber)
    {
        // Pads with empty entries so the requested region index always exists before it is read.
        while (this._grindRegionProgressions.Count <= regionNumber)
        {
            this._grindRegionProgressions.Add(new LevelProgression.GrindProgress());
        }
        return this._grindRegionProgressions[regionNumber];
    }

    /// <summary>
    /// Exactly one of the three branches runs; levelWonFirstTime is true only for a regular mission
    /// that was not yet in the passed list.
    /// </summary>
    public void UpdateAfterWin(MissionData missionData, out bool levelWonFirstTime)
    {
        if (!string.IsNullOrEmpty(missionData.HeroicEventId))
        {
            levelWonFirstTime = false;
            // Progress is an index into the event's MissionsList, so adding one moves the event on
            // to its next mission. SetEventoList saves.
            this.SetEventoList(missionData.HeroicEventId, this.GetHeroicEventProgressInfo(missionData.HeroicEventId).progress + 1);
        }
        else if (missionData.Class == MissionClass.GRIND)
        {
            levelWonFirstTime = false;
            LevelProgression.GrindProgress grindProgress = this.GrindProgressForRegion(MainSingleton.PlayerData.CurrentRegion);
            // Wraps the counter to 0 instead of letting it overflow. For example, 2147483646
            // becomes 0 rather than 2147483647.
            if (grindProgress.WinAmount < int.MaxValue - 1)
            {
                grindProgress.WinAmount++;
            }
            else
            {
                grindProgress.WinAmount = 0;
            }
            // missionPools pairs a grind mission name (x) with its base mission name (y). There is
            // one entry per name, and y is overwritten on every win.
            StringVector2 stringVector = grindProgress.missionPools.Find((StringVector2 v) => v.x == missionData.MissionName);
            if (stringVector == null)
            {
                stringVector = new StringVector2(missionData.MissionName, string.Empty);
                grindProgress.missionPools.Add(stringVector);
            }
            stringVector.y = missionData.BaseMissionName;
            // The other two branches save through SetEventoList and AddLevelToList.
            this.Save();
        }
        else
        {
            LevelProgressionInformation levelProgressionInformation = this.RetrieveLevelProgression(missionData.MissionName);
            levelWonFirstTime = (levelProgressionInformation == null);
            this.AddLevelToList(missionData.MissionName);
        }
        // The analytics region values are high-water marks; Max keeps them from moving backward
        // after a win in an earlier region.
        int regionIndex = RegionsHelper.RegionId2Index(missionData.RegionID);
        GameStatisticAnalytics.LastRegionNumberInProgress = Mathf.Max(regionIndex, GameStatisticAnalytics.LastRegionNumberInProgress);
        if (missionData.Class == MissionClass.LADDER || missionData.Class == MissionClass.HEROIC_DAILY || missionData.Class == MissionClass.HEROIC_ELITE)
        {
            GameStatisticAnalytics.LastRegionNumberInProgressForLadder = Mathf.Max(regionIndex, GameStatisticAnalytics.LastRegionNumberInProgressForLadder);
        }
        // Requires LastProgressionStatistics to have been set by ReplaceLastProgressionStatistics.
        this.LastProgressionStatistics.Victory = true;
    }

    public void AddLevelToList(string level)
    {
        // A duplicate name is not added again, but the Save below still runs either way.
        if (this._levels.Find((LevelProgressionInformation l) => l.MissionName == level) == null)
        {
            LevelProgressionInformation item = new LevelProgressionInformation
            {
                MissionName = level
            };
			_levels.Add (item);
		}
		Save ();
	}

    public int GetClassProgress(int region, MissionClass missionClass, WeaponType type)
    {
        // Counts the passed missions among those of the given region, class and weapon.
        return Singleton<MissionsHelper>.Instance.GetMissionsData(region, missionClass, type).FindAll((MissionData l) => this.RetrieveLevelProgression(l.MissionName) != null).Count;
    }

    public bool ShowLadder(WeaponType type)
    {
        if (type == WeaponType.FLAMETHROWER)
        {
            // The flamethrower unlock has two tests: a count of completed missions and a list of
            // required missions. A null list counts as satisfied.
            bool enoughMissionsCompleted = MainSingleton.PlayerData.NumMissionsCompleted >= PlayerHelper.Config.UnlockFlamethrowerAfterCompletingNumberOfMissions;
            bool requiredMissionsCompleted = true;
            if (PlayerHelper.Config.UnlockFlamethrowerAfterCompletingMissions != null)
            {
                foreach (string missionName in PlayerHelper.Config.UnlockFlamethrowerAfterCompletingMissions)
                {
                    if (!MainSingleton.PlayerData.IsMissionCompleted(missionName))
                    {
                        requiredMissionsCompleted = false;
                        break;
                    }
                }
            }
            // Conjunctive mode needs both tests to pass; otherwise either one is enough. For
            // example, with the count met and the list not, it is allowed only in non-conjunctive
            // mode.
            if (PlayerHelper.Config.UnlockFlamethrowerConditionIsConjunctive)
            {
                if (!enoughMissionsCompleted || !requiredMissionsCompleted)
                {
                    return false;
                }
            }
            else if (!enoughMissionsCompleted && !requiredMissionsCompleted)
            {
                return false;
            }
        }
        // The ladder shows when the current region has ladder missions for this weapon and not all
        // of them are passed.
        return Singleton<MissionsHelper>.Instance.GetMissionsData(MainSingleton.PlayerData.CurrentRegion, MissionClass.LADDER, type).Count > 0 && !this.IsClassCompleted(MissionClass.LADDER, type);
    }

    public HeroicEventData GetCurrentHeroicEvent()
    {
        return this.GetHeroicEvent(MainSingleton.PlayerData.CurrentRegion);
    }

    public HeroicEventData GetHeroicEvent(int region)
    {
        // With no server time there is no current event, so every heroic query that goes through
        // here returns null or a default.
        if (!ServerTimeHelper.ServerTimeIsAvailable)
        {
            return null;
        }
        DateTime now = LevelProgression.GetHeroicTime();
        // Keeps the events whose time window contains now and whose region matches. When several
        // match, the last one in config order wins.
        List<HeroicEventData> list = Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items.FindAll((HeroicEventData he) => Util.InRange(now, he.Start, he.Stop) && RegionsHelper.RegionId2Index(he.Region) == region);
        return (list.Count <= 0) ? null : list[list.Count - 1];
    }

    public BuffData[] GetHeroicEventBuffs(MissionData selectedMission)
    {
        // Returns null for a mission with no event id, an unknown event, or a heroic mission with
        // no buff list.
        if (string.IsNullOrEmpty(selectedMission.HeroicEventId) || this.GetHeroicEvent(selectedMission.HeroicEventId) == null)
        {
            return null;
        }
        if (this.GetHeroicMission(selectedMission).BuffsList == null)
        {
            return null;
        }
        // Each buff id is looked up in the buff config; an id that is not found leaves a null
        // element in the array.
        return Array.ConvertAll<string, BuffData>(this.GetHeroicMission(selectedMission).BuffsList, delegate (string bufId)
        {
            return Singleton<MissionsHelper>.Instance.BuffsConfig.items.Find((BuffData b) => b.BuffID == bufId);
        });
    }

    public HeroicEventData GetHeroicEvent(string heroicEventID)
    {
        return Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items.Find((HeroicEventData he) => he.HeroicEventID == heroicEventID);
    }

    public static DateTime GetHeroicTime()
    {
        return ServerTimeHelper.GetCurrentLocalTime();
    }

    public int GetCurrentHeroicEventProgress()
    {
        HeroicEventProgressionInformation currentHeroicEventProgressInfo = this.GetCurrentHeroicEventProgressInfo();
        // Returns 0 both when no event is active and when the active event has no progress record
        // yet.
        return (currentHeroicEventProgressInfo != null) ? currentHeroicEventProgressInfo.progress : 0;
    }

    public HeroicEventProgressionInformation GetCurrentHeroicEventProgressInfo()
    {
        HeroicEventData currentHeroicEvent = this.GetCurrentHeroicEvent();
        return (currentHeroicEvent != null) ? this.GetHeroicEventProgressInfo(currentHeroicEvent.HeroicEventID) : null;
    }

    public HeroicEventProgressionInformation GetHeroicEventProgressInfo(string heroicEventID)
    {
        return this._heroicEvents.Find((HeroicEventProgressionInformation i) => i.HeroicEventName == heroicEventID);
    }

    public MissionData GetHeroicMission(string missionID, string eventID)
    {
        HeroicMissionData heroicMissionData = Singleton<MissionsHelper>.Instance.HeroicMissionsConfig.items.Find((HeroicMissionData hm) => hm.HeroicMissionID == missionID);
        // Looks first for an event-specific copy: it must match both the referenced base mission
        // name and the event id.
        MissionData missionData = Singleton<MissionsHelper>.Instance.MissionConfig.items.Find((MissionData m) => m.MissionName == heroicMissionData.MissionNameRef && m.HeroicEventId == eventID);
        if (missionData == null)
        {
            MissionData baseMission = Singleton<MissionsHelper>.Instance.MissionConfig.items.Find((MissionData m) => m.MissionName == heroicMissionData.MissionNameRef);
            // With no copy yet, clones the base mission, tags it with the event, sets its class
            // from the event type, clears the trial weapon, then overlays the heroic mission's
            // fields, leaving out ExternalVariables.
            missionData = baseMission.Clone();
            missionData.HeroicEventId = eventID;
            HeroicEventData heroicEventData = Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items.Find((HeroicEventData hm) => hm.HeroicEventID == eventID);
            missionData.Class = ((heroicEventData.HeroicMissionTypeID == HeroicMissionTypeID.DAILY) ? MissionClass.HEROIC_DAILY : MissionClass.HEROIC_ELITE);
            missionData.TrialWeapon = string.Empty;
            Utils.OverrideObject(heroicMissionData, missionData, true, new List<string>
            {
                "ExternalVariables"
            });
            // The copy joins the shared mission config, where the lookup above searches by base
            // name and event id.
            Singleton<MissionsHelper>.Instance.MissionConfig.items.Add(missionData);
        }
        return missionData;
    }

    public HeroicMissionData GetHeroicMission(HeroicEventData eventData)
    {
        HeroicEventProgressionInformation heroicEventProgressInfo = this.GetHeroicEventProgressInfo(eventData.HeroicEventID);
        // Returns null when the event has no record yet, or when progress has reached the end of
        // MissionsList, meaning every mission of the event is done.
        if (heroicEventProgressInfo == null || heroicEventProgressInfo.progress >= eventData.MissionsList.Length)
        {
            return null;
        }
        // For example, progress 2 selects the third id in MissionsList.
        return Singleton<MissionsHelper>.Instance.HeroicMissionsConfig.items.Find((HeroicMissionData hm) => hm.HeroicMissionID == eventData.MissionsList[heroicEventProgressInfo.progress]);
    }

    public HeroicMissionData GetHeroicMission(MissionData missionData)
    {
        // Matches by base mission name, so if several heroic missions share a base mission the
        // first one in config order is returned.
        return Singleton<MissionsHelper>.Instance.HeroicMissionsConfig.items.Find((HeroicMissionData hm) => hm.MissionNameRef == missionData.MissionName);
    }

    /// <summary>
    /// True when the last played mission is the final entry of its event's MissionsList, compared
    /// by base mission name.
    /// </summary>
    public bool IsLastProgressionMissionLastHeroic()
    {
        if (this.LastProgressionStatistics == null || this.LastProgressionStatistics.missionData == null || string.IsNullOrEmpty(this.LastProgressionStatistics.missionData.HeroicEventId))
        {
            return false;
        }
        HeroicEventData heroicEventData = Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items.Find((HeroicEventData e) => e.HeroicEventID == this.LastProgressionStatistics.missionData.HeroicEventId);
        string[] missionsList = heroicEventData.MissionsList;
        string lastMissionId = missionsList[missionsList.Length - 1];
        HeroicMissionData heroicMissionData = Singleton<MissionsHelper>.Instance.HeroicMissionsConfig.items.Find((HeroicMissionData hm) => hm.HeroicMissionID == lastMissionId);
        return heroicMissionData.MissionNameRef == this.LastProgressionStatistics.missionData.MissionName;
    }

    /// <summary>
    /// Fills only one of the two references, chosen by the event type; the other keeps whatever
    /// value the caller passed in.
    /// </summary>
    public void GetEliteAndDailyMissions(ref MissionData dailyData, ref MissionData eliteData)
    {
        MissionData currentHeroicMission = MainSingleton.LevelProgression.GetCurrentHeroicMission();
        if (currentHeroicMission != null)
        {
            HeroicEventData heroicEventData = Singleton<MissionsHelper>.Instance.HeroicEventsConfig.items.Find((HeroicEventData eD) => eD.HeroicEventID == currentHeroicMission.HeroicEventId);
            if (heroicEventData != null)
            {
                if (heroicEventData.HeroicMissionTypeID == HeroicMissionTypeID.DAILY)
                {
                    dailyData = currentHeroicMission;
                    return;
                }
                eliteData = currentHeroicMission;
            }
        }
    }

    public MissionData GetCurrentHeroicMission()
    {
        HeroicEventData currentHeroicEvent = this.GetCurrentHeroicEvent();
        // Null when no event is active or all of its missions are done.
        if (currentHeroicEvent == null || this.GetCurrentHeroicEventProgress() >= currentHeroicEvent.MissionsList.Length)
        {
            return null;
        }
        return this.GetHeroicMission(currentHeroicEvent.MissionsList[this.GetCurrentHeroicEventProgress()], currentHeroicEvent.HeroicEventID);
    }

    /// <summary>
    /// Updates the record if one exists, otherwise adds it. A newly added record has ticksToReset
    /// 0, so it needs a restart until StartProgress runs.
    /// </summary>
    private void SetEventoList(string heroicEventID, int heroicEventProgress)
    {
        HeroicEventProgressionInformation heroicEventProgressInfo = this.GetHeroicEventProgressInfo(heroicEventID);
        if (heroicEventProgressInfo != null)
        {
            heroicEventProgressInfo.progress = heroicEventProgress;
        }
        else
        {
            this._heroicEvents.Add(new HeroicEventProgressionInformation
            {
                HeroicEventName = heroicEventID,
                progress = heroicEventProgress
            });
        }
        this.Save();
    }

    public string GetHeroicEventCounterText()
    {
        HeroicEventProgressionInformation currentHeroicEventProgressInfo = this.GetCurrentHeroicEventProgressInfo();
        return (currentHeroicEventProgressInfo == null) ? string.Empty : currentHeroicEventProgressInfo.GetTimeCounterText();
    }

    public void ResetHeroics()
    {
        // Zeroes every event's progress but keeps the deadlines, and writes only the event list to
        // storage.
        this._heroicEvents.ForEach(delegate (HeroicEventProgressionInformation i)
        {
            i.progress = 0;
        });
        StorageManagerCached.WriteCached("Events.Passed", this._heroicEvents);
    }

    /// <summary>
    /// Returns true when the active event for the region differs by reference from lastEventData,
    /// or when it needs a restart. In that case it updates lastEventData, so an event ending also
    /// returns true once and sets lastEventData to null.
    /// </summary>
    public bool HeroicUpdated(int region, ref HeroicEventData lastEventData)
    {
        HeroicEventData heroicEvent = this.GetHeroicEvent(region);
        HeroicEventProgressionInformation heroicEventProgressionInformation = (heroicEvent == null) ? null : this.GetHeroicEventProgressInfo(heroicEvent.HeroicEventID);
        bool needRestart = heroicEvent != null && (heroicEventProgressionInformation == null || heroicEventProgressionInformation.NeedToRestart());
        if (lastEventData != heroicEvent || needRestart)
        {
            if (needRestart)
            {
                // A restart resets progress to 0, then sets a fresh deadline on the record.
                this.SetEventoList(heroicEvent.HeroicEventID, 0);
                // Fetched again because SetEventoList may have just created the record.
                heroicEventProgressionInformation = this.GetHeroicEventProgressInfo(heroicEvent.HeroicEventID);
                heroicEventProgressionInformation.StartProgress(heroicEvent);
            }
            lastEventData = heroicEvent;
            return true;
        }
        return false;
    }

    public bool IsClassCompleted(MissionClass missionClass, WeaponType type)
    {
        int classProgress = this.GetClassProgress(MainSingleton.PlayerData.CurrentRegion, missionClass, type);
        int count = Singleton<MissionsHelper>.Instance.GetMissionsData(MainSingleton.PlayerData.CurrentRegion, missionClass, type).Count;
        // True only when the passed count equals the total. A class with no missions gives 0/0,
        // which is NaN, so it is never complete.
        return (float)classProgress / count == 1f;
    }

    public int GetRegionProgress(int region)
    {
        // Counts the passed missions in the region across all classes.
        return Singleton<MissionsHelper>.Instance.GetMissionsData(region).FindAll((MissionData l) => this.RetrieveLevelProgression(l.MissionName) != null).Count;
    }

    public int GetClassWeaponProgress(MissionClass missionClass, WeaponType type)
    {
        // Counts the passed missions of this class and weapon across all regions.
        return Singleton<MissionsHelper>.Instance.GetMissionsData(missionClass, type).FindAll((MissionData l) => this.RetrieveLevelProgression(l.MissionName) != null).Count;
    }

    public void ReplaceLastProgressionStatistics(MissionData missionData)
    {
        // A fresh record per mission start: Victory and PlacementShown both begin false until the
        // win handler or the map's ad report sets them.
        this.LastProgressionStatistics = new ProgressionStatistics();
        this.LastProgressionStatistics.missionData = missionData;
        this.LastProgressionStatistics.Victory = false;
    }

    /// <summary>
    /// Grind state for one region: a win counter and the mission-name pairs that UpdateAfterWin
    /// fills.
    /// </summary>
    public class GrindProgress
    {
        public int WinAmount;

        public List<StringVector2> missionPools = new List<StringVector2>();
    }

}
