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

	public static void LoadConfig()
	{
		Config = Utils.DeserializeObject<PlayerConfig>(CONFIG_FILENAME);
	}
}
