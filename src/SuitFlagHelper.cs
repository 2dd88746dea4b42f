using System.Xml.Serialization;

/// <summary>
/// Helper class managing the SuitFlags.
/// </summary>
public class SuitFlagHelper : Singleton<SuitFlagHelper>
{	
	/// <summary>
	/// The filename of the config used to define the attributes of all SuitFlags.
	/// </summary>
	public const string CONFIG_FILENAME = "Assets/Configs/XML/SuitFlags.xml";
	
	/// <summary>
	/// Gets the config attribute.
	/// </summary>
	public static SuitFlagsConfig Config
	{
		get {
			// Reached only through the singleton instance, which loads the config on first use.
			return Instance.SuitFlagsConfig;
		}
	}
	
	/// <summary>
	/// Gets the SuitFlagsConfig.
	/// </summary>
	private SuitFlagsConfig SuitFlagsConfig
	{
		get {
			// A failed load that returns null is tried again on the next access.
			if(_suitFlagsConfig == null)
				_suitFlagsConfig = global::SuitFlagsConfig.LoadInstance();
			
			return _suitFlagsConfig;
		}
	}	
	
	/// <summary>
	/// Variable which holds a cached copy of the SuitFlagsConfig
	/// This is a local varaible because only the singleton property can
	/// access the cache, also note thatSuitFlagsConfig is build on 
	/// first access and not in the singleton constructor. Slighty more
	/// overhead for the singleton access, 
	/// but drastical less for the singleton initialization
	/// </summary>
	private SuitFlagsConfig _suitFlagsConfig;
	
	/// <summary>
	/// Loads the instance of the suit flags config defined
	/// in CONFIG_FILENAME.
	/// </summary>
	/// <returns>The instance.</returns>
	public static SuitFlagsConfig LoadInstance()
	{		
		// Reads the XML at CONFIG_FILENAME each time it is called, with no caching here.
		SuitFlagsConfig config = Utils.DeserializeObject<SuitFlagsConfig>(CONFIG_FILENAME);  
		
		return config;
	}
}
