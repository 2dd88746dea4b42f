/// <summary>
/// The slot a suit piece fills; OUTFIT is the whole suit.
/// </summary>
public enum SuitPieceType
{
	OUTFIT,
	HELMET,
	HEAD,
	CHEST,
	LEGS
}
