using UnityEngine;

/// <summary>
/// Combines the meshes under it for drawing; a change under it makes the combination stale.
/// </summary>
public class MeshCombine : MonoBehaviour
{
	public bool IsDirty
	{
		get; private set;
	}

	public void MakeDirty()
	{
		IsDirty = true;
	}
}
