using System;
using UnityEngine;

/// <summary>
/// Loads a flag's texture from the asset packs (at once here) and hands it to the callback, unless
/// the loader was let go first.
/// </summary>
public class RegionFlagLoader
{
	private Action<Texture> _onLoaded;

	public RegionFlagLoader(Action<Texture> onLoaded, RegionFlag flag)
		: this(onLoaded, flag != null ? flag.id : null)
	{
	}

	public RegionFlagLoader(Action<Texture> onLoaded, SuitFlag flag)
		: this(onLoaded, flag != null ? flag.id : null)
	{
	}

	private RegionFlagLoader(Action<Texture> onLoaded, string flagId)
	{
		_onLoaded = onLoaded;
		if (flagId != null)
		{
			_onLoaded(new Texture { name = flagId });
		}
	}

	public static void UnHandleLoader(ref RegionFlagLoader loader)
	{
		if (loader != null)
		{
			loader._onLoaded = null;
			loader = null;
		}
	}
}
