using UnityEngine;

/// <summary>
/// A set of the level's lights baked together; a light under another set is left out of a bake.
/// </summary>
public class LightmapPreset : MonoBehaviour
{
}
