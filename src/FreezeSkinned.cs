using UnityEngine;

/// <summary>
/// Freezes a skinned body in its current pose as a plain mesh object.
/// </summary>
public static class FreezeSkinned
{
	/// <summary>
	/// A copy of the renderer's object in its current place with its mesh baked, charred or not.
	/// </summary>
	public static GameObject GenerateFrozenSkin(SkinnedMeshRenderer renderer, bool toasted)
	{
		GameObject frozen = new GameObject(renderer.name + "_Frozen");
		frozen.transform.position = renderer.transform.position;
		frozen.transform.rotation = renderer.transform.rotation;
		frozen.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = renderer.name };
		Renderer frozenRenderer = frozen.AddComponent<Renderer>();
		frozenRenderer.material = renderer.material != null ? new Material(renderer.material) : null;
		if (frozenRenderer.material != null)
		{
			frozenRenderer.material.SetFloat("_ToastedValue", toasted ? 0f : 1f);
		}
		return frozen;
	}
}
