using System.Xml.Serialization;

/// <summary>
/// The weapons' bought upgrades, saved under "Player.Upgrades" as upgrades by node id by weapon id.
/// </summary>
public class UpgradeManager
{
	public const string SAVE_KEY = "Player.Upgrades";

	/// <summary>
	/// A bought upgrade of a node of a weapon's tree.
	/// </summary>
	public class Upgrade
	{
		[XmlAttribute]
		public int level;
	}

	public static XmlDictionary<string, XmlDictionary<string, Upgrade>> ReadUpgradesFromSave()
	{
		return StorageHelper.ReadXml(SAVE_KEY, new XmlDictionary<string, XmlDictionary<string, Upgrade>>());
	}

	public static void WriteUpgradesToSave(XmlDictionary<string, XmlDictionary<string, Upgrade>> upgrades)
	{
		StorageManagerCached.WriteCached(SAVE_KEY, upgrades);
	}
}
