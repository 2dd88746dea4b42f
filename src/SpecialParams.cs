/*
 * Serializable group settings, which ApplySpecialParams applies to the next targetCount enemy
 * settings.
 */
using System.Xml.Serialization;

[System.Serializable]
public class SpecialParams
{
	public string targetNameID = string.Empty;
	public int targetCount = 0;
	public EnemyTargetType targetType = EnemyTargetType.COMMON_TARGET;
	public PartOfBodyWoundedType partOfBodyWoundedType;
}
