using UnityEngine;

/// <summary>
/// Design-time placeholder whose renderers can be toggled and whose editor-only parts can be
/// removed.
/// </summary>
public class BaseDesignDummy : GizmoMonoBehaviour
{
	public virtual bool BelongToArtObjectsGroup()
	{
		return false;
	}

	/// <summary>
	/// Records the flag first, then applies it to every renderer in this object's hierarchy.
	/// </summary>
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
	/// Recurses through all children, including inactive ones. Objects without a Renderer are
	/// skipped, but their children are still visited.
	/// </summary>
	private void ComponentsEnabled(Transform t, bool enable)
	{
		Renderer component = t.GetComponent<Renderer>();
		if (component != null)
		{
			component.enabled = enable;
		}
		foreach (Transform t2 in t)
		{
			this.ComponentsEnabled(t2, enable);
		}
	}

	/// <summary>
	/// Children are destroyed first, then the visual, animation and collider components on this
	/// object. The script component itself stays.
	/// </summary>
	public virtual void Cleanup()
	{
		Utils.DestroyChildren(this);
		this.RemoveDesignTimeComponents();
	}

	private void RemoveDesignTimeComponents()
	{
		Animation component = base.gameObject.GetComponent<Animation>();
		if (component != null)
		{
			LevelBuilderUtility.DestroySafe(component);
		}
		Animator component2 = base.gameObject.GetComponent<Animator>();
		if (component2 != null)
		{
			LevelBuilderUtility.DestroySafe(component2);
		}
		Renderer component3 = base.gameObject.GetComponent<Renderer>();
		if (component3 != null)
		{
			LevelBuilderUtility.DestroySafe(component3);
		}
		MeshFilter component4 = base.gameObject.GetComponent<MeshFilter>();
		if (component4 != null)
		{
			LevelBuilderUtility.DestroySafe(component4);
		}
		Collider component5 = base.gameObject.GetComponent<Collider>();
		if (component5 != null)
		{
			LevelBuilderUtility.DestroySafe(component5);
		}
	}
}
