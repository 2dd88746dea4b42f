using System.Xml.Serialization;

/// <summary>
/// A node of a weapon's upgrade tree: what it adds to the weapon's shown stats.
/// </summary>
public class WeaponNodeData
{
	[XmlAttribute]
	public int powerAdd;

	public float GetUpgradeGUIParamAdd(UpgradeTreeData.UpgradeStatsType type)
	{
		return powerAdd;
	}
}
