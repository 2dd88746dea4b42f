/*
 * Three independent per-object flags; this component never reads them.
 */
using UnityEngine;

public class NavMeshForcer : MonoBehaviour
{
	public bool IAmOnlyForNavMesh;

	public bool ExcludeMeFromNavMesh;

	public bool IncludeMeForNavMeshGeneration;
}
