using System;
using UnityEngine;

/// <summary>
/// The camera over the campaign map; it reports when the player moves it to another region.
/// </summary>
public class MapCamera : MonoBehaviour
{
	/// <summary>Raised with the region number (from zero) the camera moved to.</summary>
	public Action<int> onChangeRegion = delegate { };

	public int region
	{
		get; private set;
	}
}
