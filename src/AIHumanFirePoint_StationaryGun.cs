/// <summary>
/// A fire point at a stationary gun.
/// </summary>
public class AIHumanFirePoint_StationaryGun : AIHumanFirePoint_Base
{
	public StationaryGun StationaryGunParent;
}
