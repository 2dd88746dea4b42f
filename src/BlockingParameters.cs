/// <summary>
/// A blocking's settings: the weapon the player uses in it.
/// </summary>
public class BlockingParameters
{
	public WeaponType WeaponType;
}
