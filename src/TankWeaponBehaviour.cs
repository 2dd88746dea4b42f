using UnityEngine;

/// <summary>
/// A tank's gun: whether it really fires, and its muzzle flash, shot and exhaust effects.
/// </summary>
public class TankWeaponBehaviour : MonoBehaviour
{
	public ProjectileOwner WeaponOwner;
	public GameObject MuzzleFlashModel;
	public GameObject ShootingEffect;
	public GameObject ExhaustEffect;
}
