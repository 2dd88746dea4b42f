/*
 * Holds a single per-object scale value, 1 by default; this component never applies it.
 */
using UnityEngine;

public class ConstructionScaleOverride : MonoBehaviour
{
	public float Scale = 1f;
}
