using UnityEngine;

/// <summary>
/// The player's weapon in hand: its values and clip.
/// </summary>
public class PlayerWeaponBehaviour : MonoBehaviour
{
	public BaseWeaponData BaseWeaponData;
	/// <summary>
	/// Seconds the player takes to recover the weapon after a shot.
	/// </summary>
	public float DistortTime = 1f;

	public WeaponType WeaponType
	{
		get { return BaseWeaponData.Type; }
	}

	public GripWeaponType GripWeaponType
	{
		get { return BaseWeaponData.GripType; }
	}

	/// <summary>
	/// The sound of a shot, with no bullet (the win animation's muzzle flashes).
	/// </summary>
	public void FakeShoot()
	{
		MainSingleton.SoundManager.PlaySound("Shot_" + BaseWeaponData.Id, transform.position);
	}
}
