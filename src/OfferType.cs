/// <summary>
/// A limited offer runs for its time; a one-time offer ends at the next offer check.
/// </summary>
public enum OfferType
{
	LIMITED,
	ONETIME
}
