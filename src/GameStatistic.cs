/*
 * Keeps one process-wide table of named game statistics. The table is keyed by the string
 * constants below and holds boxed values of whatever type each first writer passed. AddValue
 * accumulates integers, SetValue overwrites, and the typed getters read values back, falling back
 * to the type's default when a key is absent. Reset clears everything between sessions except
 * entries whose key contains "tutorial", so tutorial progress survives a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class GameStatistic
{
	public const string PLAYER_HEALTH = "hp_player";
	public const string ENEMY_KILL = "enemy_kill";
	public const string MULTI_KILL = "multi_kill";
	public const string MINE_EXPLOSION = "mine_explosion";
	
	public const string MAJOR_ENEMY_TOTAL = "major_enemy_total";
	public const string MAJOR_ENEMY_DESTROYED = "major_enemy_destroyed";
	public const string MINOR_ENEMY_TOTAL = "minor_enemy_total";
	public const string MINOR_ENEMY_DESTROYED = "minor_enemy_destroyed";
	
	public const string MEDKIT_USED_AMOUNT = "medkit_used_amount";
	public const string AIRSTRIKE_USED_AMOUNT = "airstrike_used_amount";
	public const string GRENADE_USED_AMOUNT = "grenade_used_amount";
	
	public const string KILLED_WITH_RIFLE = "killed_with_rifle";
	public const string KILLED_WITH_MACHINEGUN = "killed_with_machinegun";
	public const string KILLED_WITH_ROCKETLAUNCHER = "killed_with_rocketlauncher";
    public const string KILLED_WITH_GRENADE = "killed_with_grenade";
	public const string KILLED_WITH_AIRSTRIKE = "killed_with_airstrike";
	public const string KILLED_WITH_STATIONARYBROWING = "killed_with_stationary";
	
	public const string KILLED_HUMAN_ENEMIES = "killed_human_enemies";
    public const string SURRENDERED_HUMAN_ENEMIES = "surrendered_human_enemies";
	public const string KILLED_HUMAN_ENEMIES_HEADSHOTS = "killed_human_enemies_headshots";
    public const string KILLED_HUMAN_ENEMIES_CHESTSHOTS = "killed_human_enemies_chestshots";
    public const string KILLED_HUMAN_ENEMIES_LIMBSHOTS = "killed_human_enemies_limbshots";

    public const string KILLED_ENEMIES_EXPLOSIVE = "killed_enemies_using_explosions";
	/// <summary>
	/// Shares its key string with MULTI_KILL, so both names read and write the same entry.
	/// </summary>
	public const string KILLED_ENEMIES_MULTIKILL = "multi_kill";
    public const string KILLED_ENEMIES_DIRECTHIT = "killed_enemies_directhit";
	
	public const string KILLED_TANKS = "killed_tanks";
	public const string KILLED_AIRPLANES = "killed_airplanes";
    public const string KILLED_PARATROOPS = "killed_paratroops";
	public const string KILLED_BOMBERS = "killed_bombers";
	public const string KILLED_FIGHTERS = "killed_fighters";
    public const string ALL_PARATROOPS = "all_paratroops";
	public const string ALL_BOMBERS = "all_bombers";
	public const string ALL_FIGHTERS = "all_fighters";
	
	public const string KILLED_ALLIES = "killed_allies";
	
	public const string MISSION_NAME = "mission_name";
	public const string MISSION_RESULT = "mission_result";
	public const string MISSION_RESULT_COMPLETED = "MC";
	public const string MISSION_RESULT_FAILED = "MF";
	public const string MISSION_RESULT_QUIT = "MQ";
	public const string TOTAL_TIME_IN_MISSION = "total_time_in_mission";
	public const string SURRENDERING_HUMAN_ENEMIES = "surrendering_human_enemies";
	public const string DEAD_REASON = "player_dead";
	public const string DEAD_LOCATION = "dead_location";
    public const string DEAD_FROM_ENEMY_TANK = "dead_from_tank";
    public const string DEAD_FROM_ENEMY_BULLET = "dead_from_enemy_bullet";
    public const string DEAD_FROM_ENEMY_GRENADE = "dead_from_enemy_grenade";
	public const string DEAD_FROM_ENEMTY_AIR_PLANE = "dead_from_enemy_air_plane";
	public const string OBJECTIVE_FAILED = "objective_failed";
	public const string PLAYER_FORFEIT = "forfeit";
	
	public const string KONTAGENT_MISSION_ID = "kontagent_mission_id";
	public const string PASSED_LEVEL_COUNT = "passed_level_count";
	public const string COUNT_COMBO = "count_combo";
    public const string MAX_LEVEL_COMBO = "max_level_combo";
		
	public const string TUTORIAL_COMBAT_1_COMPLETE = "tutorial_mission_1_complete";
	public const string TUTORIAL_COMBAT_2_COMPLETE = "tutorial_mission_2_complete";
	public const string TUTORIAL_MONEY_ADDED = "tutorial_money_added";
	public const string TUTORIAL_PURCHASED = "tutorial_purchased";
	public const string TUTORIAL_SHOP_COMPLETE = "tutorial_shop_complete";
	public const string TUTORIAL_TAGGING_COMPLETE = "tutorial_tagging_complete";

	public const string KILLED_AXIS_IDEAS = "killed_axis_ideas";
    public const string KILLED_HARD_IDEAS = "killed_hard_ideas";
    public const string KILLED_SOFT_IDEAS = "killed_soft_ideas";
    
	public const string SHOT_COUNT = "shot_count";
	
	/// <summary>
	/// Static and shared by every caller. A value keeps the runtime type it was first stored with
	/// until SetValue replaces it, and the getters unbox it, so a key written as int must be read
	/// as int.
	/// </summary>
	private static Dictionary<string, object> _statisticData = new Dictionary<string, object>();
	
	private static void CreateItem(string name, object value)
	{
		// Dictionary.Add throws on a duplicate key; both callers check ContainsKey first, so this
		// runs only for new names.
		_statisticData.Add(name, value);
	}
	
	// these methods will auto-add if key isn't there already
	public static void AddValue(string name, object value)
	{
		if (_statisticData.ContainsKey(name))
		{
			// Both the stored and the incoming value are unboxed as int, so either being anything
			// else throws InvalidCastException; e.g. stored 3 plus value 2 stores 5. On a new key
			// the value is stored as passed, without this cast.
			_statisticData[name] = (int)_statisticData[name] + (int)value;
		}
		else
		{
			CreateItem(name, value);
		}
	}
	
	public static void SetValue(string name, object value)
	{
		if (_statisticData.ContainsKey(name))
		{
			// Replaces the value and its type outright, so a later AddValue on this key needs it
			// to be an int.
			_statisticData[name] = value;
		}
		else
		{
			CreateItem(name, value);
		}
	}
	
	public static T GetValue<T>(string name)
	{
        T ret = default(T);
		if (_statisticData.ContainsKey(name))
		{
			// The cast unboxes, so T must match the stored type exactly: a boxed int read as float
			// throws rather than converting.
			ret = (T)_statisticData[name];
		}
		return ret;
	}

    public static object GetValue(string name)
    {
        object ret = null;
        // TryGetValue leaves ret null when the key is absent.
        _statisticData.TryGetValue(name, out ret);
        return ret;
    }
	
	public static string GetValueString(string name)
	{
		string ret = GameStatistic.GetValue<string>(name);
		// Absent keys give default(string), which is null; callers of this method get an empty
		// string instead.
		if (ret == null)
		{
			ret = string.Empty;
		}
		return ret;
	}

	/// <summary>
	/// Absent keys give 0 here, 0 for the float and uint variants, and false for GetValueBool.
	/// </summary>
	public static int GetValueInt(string name)
	{
		return GameStatistic.GetValue<int>(name);
	}
	
	public static float GetValueFloat(string name)
	{
		return GameStatistic.GetValue<float>(name);
	}
	
	public static uint GetValueUint(string name)
	{
		return GameStatistic.GetValue<uint>(name);
	}
	
	public static bool GetValueBool(string name)
	{ 
		return GameStatistic.GetValue<bool>(name);
	}
    
    public static void Reset()
    {
        // Remove all items on game statistic container
        List<string> keys = _statisticData.Select(x => x.Key).ToList();
        
        // Keys are copied into a list first because removing from the dictionary while enumerating
        // it would throw.
        foreach (string key in keys)
        {
            // tutorial steps has to be uploaded in cross session, so don't remove it
            if (key.Contains("tutorial") == false)
            {
                // The test is a case-sensitive substring match, so any key containing "tutorial"
                // anywhere is kept; every TUTORIAL_ constant above contains it.
                _statisticData.Remove(key);
            }
        }
    }
    
    public static void ResetValue(string name)
    {
        // Removing an absent key does nothing, and unlike Reset this also removes tutorial
        // entries.
        _statisticData.Remove(name);
    }
}
