using UnityEngine;

/// <summary>
/// On a collider of a unit's body part: the unit's root object, which takes the hits.
/// </summary>
public class RootResponder : MonoBehaviour
{
	public GameObject RootObject;
}
