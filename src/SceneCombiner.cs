/*
 * Stores a design scene name and an art scene name; its Update has an empty body.
 */
using UnityEngine;

public class SceneCombiner : MonoBehaviour
{
	public string DesignSceneName;

	public string ArtSceneName;

	public void Update()
	{
	}
}
