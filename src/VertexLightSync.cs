/*
 * While vertex lighting is active, pushes the nearest point light's direction, attenuation,
 * position and half colour into every child renderer's material each frame. When no light is found
 * it writes zeros instead. The renderer list is gathered once, by Cache or by the first active
 * Update, and is never refreshed.
 */
using UnityEngine;

public class VertexLightSync : MonoBehaviour
{
	private Renderer[] _renderers;

	private bool _cached;

	public void Cache()
	{
		this._cached = true;
		this._renderers = base.transform.GetComponentsInChildren<Renderer>();
	}

	private void Update()
	{
		if (!RenderManager.Exists || !RenderManager.Instance.VertexLightingIsActive)
		{
			return;
		}
		if (!this._cached)
		{
			this._cached = true;
			this._renderers = base.transform.GetComponentsInChildren<Renderer>();
		}
		if (this._renderers != null && this._renderers.Length > 0)
		{
			Light light = RenderManager.Instance.FindNearestPointLight(base.transform.position);
			for (int i = 0; i < this._renderers.Length; i++)
			{
				if (this._renderers[i])
				{
					// Renderer.material gives each renderer its own instance, so these values
					// don't reach other users of the shared material.
					if (this._renderers[i].material)
					{
						if (light)
						{
							Vector3 direction = base.transform.position - light.transform.position;
							float distance = direction.magnitude;
							direction /= distance;
							float range = light.range;
							// The direction points from the light to this object. Attenuation is
							// (range/(range+distance))^2 * intensity; e.g. range 10 at distance 30
							// gives 0.0625 * intensity.
							float attenuation = range / (range + distance);
							attenuation *= attenuation * light.intensity;
							Vector4 directionAndAttenuation = new Vector4(direction.x, direction.y, direction.z, attenuation);
							this._renderers[i].material.SetVector("_PointLightDirection", directionAndAttenuation);
							this._renderers[i].material.SetVector("_NearestPointLight", light.transform.position);
							this._renderers[i].material.SetVector("_NearestPointLightColor", light.color / 2f);
						}
						else
						{
							this._renderers[i].material.SetVector("_NearestPointLight", Vector3.zero);
							this._renderers[i].material.SetVector("_NearestPointLightColor", Color.black);
							this._renderers[i].material.SetVector("_PointLightDirection", Vector4.zero);
						}
					}
				}
			}
		}
	}
}
