/// <summary>
/// The kinds of a weapon's upgrades and of the stats shown for it.
/// </summary>
public class UpgradeTreeData
{
	public enum UpgradeType
	{
		Damage,
		FireRate,
		ClipSize,
		ReloadTime,
		Accuracy
	}

	public enum UpgradeStatsType
	{
		Power
	}

	/// <summary>
	/// An upgrade: its price, and the most research points (RP) that may be added to raise its chance.
	/// </summary>
	public class Node
	{
		public int price1;
		public string currency1;
		public int optionalPrice;
	}
}
