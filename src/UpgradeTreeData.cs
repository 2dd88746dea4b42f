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
}
