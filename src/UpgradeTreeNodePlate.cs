/// <summary>
/// A node of a weapon's upgrade tree on the upgrade screen.
/// </summary>
public class UpgradeTreeNodePlate : NUIElement
{
	public UpgradeTreeData.Node node;
}
