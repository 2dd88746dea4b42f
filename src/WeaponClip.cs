/// <summary>
/// A weapon's clip: its size and the bullets left.
/// </summary>
public class WeaponClip
{
	public readonly int ClipSize;

	public WeaponClip(int clipSize)
	{
		ClipSize = clipSize;
		BulletsInClip = clipSize;
	}

	public int BulletsInClip
	{
		get; private set;
	}

	public bool IsClipFull
	{
		get { return BulletsInClip >= ClipSize; }
	}

	public bool IsClipEmpty
	{
		get { return BulletsInClip <= 0; }
	}

	public void Reload()
	{
		BulletsInClip = ClipSize;
	}
}
