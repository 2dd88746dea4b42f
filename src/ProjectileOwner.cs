/// <summary>
/// Whether a vehicle's gun really fires or is a dummy for show.
/// </summary>
public enum ProjectileOwner
{
	REAL_WEAPON,
	DUMMIES_WEAPON
}
