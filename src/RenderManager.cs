using UnityEngine;

/// <summary>
/// The scene's rendering: whether characters are lit per vertex by the nearest point light.
/// </summary>
public class RenderManager : SingletonMonoBehaviour<RenderManager>
{
	public bool VertexLightingIsActive = true;

	/// <summary>
	/// The enabled point light nearest the position, or null.
	/// </summary>
	public Light FindNearestPointLight(Vector3 position)
	{
		Light nearest = null;
		foreach (Light light in FindObjectsOfType<Light>())
		{
			if (light.enabled && light.type == LightType.Point && (nearest == null || (light.transform.position - position).sqrMagnitude < (nearest.transform.position - position).sqrMagnitude))
			{
				nearest = light;
			}
		}
		return nearest;
	}
}
