/*
 * Cover point that spawns its destruction prefab as a child and keeps that instance. Awake can
 * spawn it, and the disable path removes both the instance and its cover parts. Any change marks
 * every MeshCombine above the point dirty.
 */
using UnityEngine;

public class CoverPoint: GizmoMonoBehaviour
{
	public const string COVER_POINT_NAME_PREFIX = "CoverPoint_";
	
	public AIDestructionBehaviour destruction = null;
	public GameObject instance = null;
	public bool enableInstanceOnAwake = true;
	
	public void EnableInstance()
	{
		// Spawns only if there is no instance yet and the prefab passes CheckPrefab, so repeated
		// calls create at most one.
		if ((null == instance) && CheckPrefab())
		{
			var obj = Instantiate(destruction.gameObject) as GameObject;
			obj.name = destruction.name;
			obj.transform.parent = this.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;			
			obj.transform.localScale = Vector3.one;
			
			obj.SetActive(true);
			instance = obj;
			
			// The instance changes the geometry under this point, so the combined meshes above
			// must be rebuilt.
			UpdateMeshCombine();
		}
	}
	
	public void DisableInstance()
	{
		if (null != instance)
		{
			// Clearing instance first lets EnableInstance spawn again later; the prop goes.
			LevelBuilderUtility.DestroySafe(instance);
			instance = null;
            
			var destructionBehaviours = gameObject.GetComponentsInChildren<AIDestructionBehaviour>();
            for (var i = 0; i < destructionBehaviours.Length; ++i)
            {
                destructionBehaviours[i].DestroyCoverParts();
            }
			
			UpdateMeshCombine();
		}
	}
	
	void UpdateMeshCombine()
	{
		// Walks up the chain of MeshCombine components in the parents, marking each one dirty.
		var currentCombine = Util.FindComponentInParents<MeshCombine>(gameObject);
		if (currentCombine != null)
		{
			currentCombine.MakeDirty();
			
			currentCombine = Util.FindComponentInParents<MeshCombine>(currentCombine.gameObject);
			while (null != currentCombine)
			{
				currentCombine.MakeDirty();
				currentCombine = Util.FindComponentInParents<MeshCombine>(currentCombine.gameObject);
			}
		}
	}
	
    public void CleanupDummy()
    {
        var dummies = gameObject.GetComponentsInChildren<DesignDummy>();
        for(var i = 0; i < dummies.Length; ++i)
        {
            // Cleanup runs before the dummy object is destroyed, and destruction happens only if
            // its object still exists.
            dummies[i].Cleanup();
            if (null != dummies[i].gameObject)
            {
                LevelBuilderUtility.DestroySafe(dummies[i].gameObject);
            }
        }
    }
	
	bool CheckPrefab()
	{
		// Only a root object counts as a prefab. A destruction that has a parent makes the
		// reference be cleared.
		if (null != destruction && null == destruction.transform.parent)
		{
			return true;
		}
		
		destruction = null;
		
		return false;
	}
	
	void Awake()
	{
		if (enableInstanceOnAwake)
		{
			EnableInstance();
		}
	}
}
