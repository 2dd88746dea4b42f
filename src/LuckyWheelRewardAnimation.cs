using UnityEngine;

/// <summary>
/// The mystery box reward spin: its time runs from 0 to AnimationDuration, with the wheel at its
/// apogee at AnimationApogeeTime.
/// </summary>
public class LuckyWheelRewardAnimation : MonoBehaviour
{
	public float AnimationTime;
	public float AnimationTimeScale = 1f;
	public float AnimationDuration = 3f;
	public float AnimationApogeeTime = 1.5f;
	public bool BulletsAreVisible;
}
