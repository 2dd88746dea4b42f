/// <summary>
/// A tank's machine gun.
/// </summary>
public class MachineGunTankWeaponBehaviour : TankWeaponBehaviour
{
}
