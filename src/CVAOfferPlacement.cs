/// <summary>
/// Where a free video reward was offered from.
/// </summary>
public enum CVAOfferPlacement
{
	NONE,
	GET_FREE
}
