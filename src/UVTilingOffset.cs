/*
 * Stores a UV tiling of (1,1) and an offset of (0,0) by default, which is the identity mapping;
 * this component never applies them.
 */
using UnityEngine;

public class UVTilingOffset : MonoBehaviour
{
	public Vector2 UVTiling = new Vector2(1f, 1f);

	public Vector2 UVOffset = new Vector2(0f, 0f);
}
