/*
 * Loads the prefab at a construction's asset path and instantiates a copy. It then strips LOD
 * handling from the copy, keeping objects named LOD0 and removing the other LOD levels. Returns
 * null when the path is empty or nothing loads.
 */
using System;
using UnityEngine;
using Construction = ConstructionGroupsManager.ConstructionInfo;

public class DecorationFactory
{
	public static GameObject Instantiate(Construction construction)
	{
		string meshAssetName = construction.MeshAssetName;
		GameObject asset = null;
		if (!string.IsNullOrEmpty(meshAssetName))
		{
			asset = (Resources.LoadAssetAtPath(meshAssetName, typeof(GameObject)) as GameObject);
		}
		if (asset != null)
		{
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(asset);
			RemoveLODGroup(copy);
			return copy;
		}
		return null;
	}

	private static void RemoveLODGroup(GameObject sourceObject)
	{
		if (sourceObject.GetComponent<LODGroup>() != null)
		{
			LevelBuilderUtility.DestroySafe(sourceObject.GetComponent<LODGroup>());
		}
		// "Rock_LOD0" becomes "Rock_" and is kept. Any other name containing "LOD", such as
		// "Rock_LOD1", is destroyed with its subtree and not visited further.
		if (sourceObject.name.Contains("LOD0"))
		{
			sourceObject.name = sourceObject.name.Replace("LOD0", string.Empty);
		}
		else if (sourceObject.name.Contains("LOD"))
		{
			LevelBuilderUtility.DestroySafe(sourceObject);
			return;
		}
		// Last to first, so a child removed during recursion doesn't shift the indices still to
		// visit.
		for (int i = sourceObject.transform.childCount - 1; i >= 0; i--)
		{
			RemoveLODGroup(sourceObject.transform.GetChild(i).gameObject);
		}
	}
}
