/// <summary>
/// A blocking's settings: the weapon the player uses in it, its AI director's preset and whether its
/// soldiers may throw grenades (and charge).
/// </summary>
[System.Serializable]
public class BlockingParameters
{
	public WeaponType WeaponType;
	public string HivemindID;
	public bool CanThrowGrenade = true;
}
