using UnityEngine;

/// <summary>
/// The player's weapon in hand: its values and clip.
/// </summary>
public class PlayerWeaponBehaviour : MonoBehaviour
{
	public BaseWeaponData BaseWeaponData;

	public WeaponType WeaponType
	{
		get { return BaseWeaponData.Type; }
	}
}
