/*
 * A design-time marker whose visibility switches every Renderer in its hierarchy on or off.
 * Cleanup strips it for runtime by destroying its children and then removing animation, rendering,
 * mesh and collider components from the object itself.
 */
using UnityEngine;

public class BaseDesignDummy : GizmoMonoBehaviour
{
	public virtual bool BelongToArtObjectsGroup()
	{
		return false;
	}

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);
		if (visible)
		{
			EnableVisualize();
		}
		else
		{
			DisableVisualize();
		}
	}

	public void EnableVisualize()
	{
		this.ComponentsEnabled(base.transform, true);
	}

	public void DisableVisualize()
	{
		this.ComponentsEnabled(base.transform, false);
	}

	/// <summary>
	/// Walks the whole subtree depth-first. Only Renderer.enabled changes, so the objects
	/// themselves stay active.
	/// </summary>
	private void ComponentsEnabled(Transform t, bool enable)
	{
		Renderer renderer = t.GetComponent<Renderer>();
		if (renderer != null)
		{
			renderer.enabled = enable;
		}
		foreach (Transform child in t)
		{
			this.ComponentsEnabled(child, enable);
		}
	}

	public virtual void Cleanup()
	{
		Utils.DestroyChildren(this);
		this.RemoveDesignTimeComponents();
	}

	/// <summary>
	/// GetComponent returns one component of each type, so at most one Animation, Animator,
	/// Renderer, MeshFilter and Collider is removed.
	/// </summary>
	private void RemoveDesignTimeComponents()
	{
		Animation animation = base.gameObject.GetComponent<Animation>();
		if (animation != null)
		{
			LevelBuilderUtility.DestroySafe(animation);
		}
		Animator animator = base.gameObject.GetComponent<Animator>();
		if (animator != null)
		{
			LevelBuilderUtility.DestroySafe(animator);
		}
		Renderer renderer = base.gameObject.GetComponent<Renderer>();
		if (renderer != null)
		{
			LevelBuilderUtility.DestroySafe(renderer);
		}
		MeshFilter meshFilter = base.gameObject.GetComponent<MeshFilter>();
		if (meshFilter != null)
		{
			LevelBuilderUtility.DestroySafe(meshFilter);
		}
		Collider collider = base.gameObject.GetComponent<Collider>();
		if (collider != null)
		{
			LevelBuilderUtility.DestroySafe(collider);
		}
	}
}
