/*
 * Holds a destruction prefab, its spawned instance and an enable-on-awake flag.
 */
using UnityEngine;

public class AIDestructionInstance : MonoBehaviour
{
    public AIDestructionBehaviour destruction = null;
	public GameObject instance = null;
	public bool enableInstanceOnAwake = true;
}
