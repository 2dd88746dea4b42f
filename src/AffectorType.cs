/// <summary>
/// An effect that keeps working on a unit over time.
/// </summary>
public enum AffectorType
{
	NONE,
	BURNING
}
