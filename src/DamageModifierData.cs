/// <summary>
/// Scales a weapon's blast range and damage.
/// </summary>
public class DamageModifierData
{
	public float BaseRangeMultiplier = 1f;
	public float BaseDamageMultiplier = 1f;
}
