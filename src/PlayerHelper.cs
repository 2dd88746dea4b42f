/// <summary>
/// The player's game config and the values derived from it.
/// </summary>
public static class PlayerHelper
{
	public const string CONFIG_FILENAME = "Assets/Configs/XML/PlayerConfig.xml";

	public static PlayerConfig Config
	{
		get; private set;
	}

	/// <summary>
	/// Seconds from a mission's end (other than the player's death) to its result.
	/// </summary>
	public const float DelayAfterMissionComplete = 2f;

	/// <summary>
	/// The energy a player refills to: the config's, raised by the suit's bonus.
	/// </summary>
	public static int EnergyMax
	{
		get
		{
			int bonus = MainSingleton.Exists && MainSingleton.PlayerData != null ? MainSingleton.PlayerData.GetSuitBonus(SuitAttributeType.ENERGY_MAX) : 0;
			return Config.EnergyMax + bonus;
		}
	}

	public static void LoadConfig()
	{
		Config = Utils.DeserializeObject<PlayerConfig>(CONFIG_FILENAME);
	}
}
