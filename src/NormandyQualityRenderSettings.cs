/*
 * Graphics quality choices held as public static fields that any code may read or set; animations
 * and ragdolls start at High, both dynamic flags start on.
 */
using UnityEngine;

/// <summary>
/// The graphics quality settings.
/// </summary>
public static class NormandyQualityRenderSettings
{
	public enum EAnimationsQuality
	{
		Low,
		Medium,
		High
	}

	public enum ERagdollQuality
	{
		Off,
		Low,
		High
	}

	public static EAnimationsQuality AnimationsQuality = EAnimationsQuality.High;
	public static ERagdollQuality RagdollQuality = ERagdollQuality.High;
	/// <summary>
	/// Unity's SkinQuality: Bone2 lets at most two bones weigh on each skinned vertex.
	/// </summary>
	public static SkinQuality AIBoneWeightQuality = SkinQuality.Bone2;
	public static bool UseDynamicShadows = true;
	public static bool UseDynamicEnvironment = true;
}
