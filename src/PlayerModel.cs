using UnityEngine;

/// <summary>
/// The player's body in a mission.
/// </summary>
public class PlayerModel : MonoBehaviour
{
	public delegate void AnimationEndedDelegate();
}
