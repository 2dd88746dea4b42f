using UnityEngine;

/// <summary>
/// A piece of armour a soldier wears; its colliders keep their own layer.
/// </summary>
public class ArmorBehaviour : MonoBehaviour
{
}
