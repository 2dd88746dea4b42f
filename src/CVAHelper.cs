/// <summary>
/// The free video reward config.
/// </summary>
public static class CVAHelper
{
	private static CVAConfig _config;

	public static CVAConfig Config
	{
		get { return _config ?? (_config = Utils.DeserializeObject<CVAConfig>("Assets/Configs/XML/CVA.xml")); }
	}
}
