/// <summary>
/// A tank's cannon.
/// </summary>
public class GunTankWeaponBehaviour : TankWeaponBehaviour
{
}
