using UnityEngine;

/// <summary>
/// A soldier's gun: its kind and values.
/// </summary>
public class AIHumanWeaponBehaviour : MonoBehaviour
{
	public WeaponType WeaponType = WeaponType.AIHUMAN_RIFLE;
	public AIHumanWeaponData WeaponData;
}
