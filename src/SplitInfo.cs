/*
 * Stores two counts, one of art assets and one of design assets; nothing is computed here.
 */
using UnityEngine;

public class SplitInfo : MonoBehaviour
{
	public int ArtAssetsCount;

	public int DesignAssetsCount;
}
