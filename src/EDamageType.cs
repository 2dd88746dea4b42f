/// <summary>
/// The kind of damage a weapon deals.
/// </summary>
public enum EDamageType
{
	NORMAL
}
