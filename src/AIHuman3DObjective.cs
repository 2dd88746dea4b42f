using UnityEngine;

/// <summary>
/// Marks where an enemy of a mission's 3D objective preview stands.
/// </summary>
public class AIHuman3DObjective : MonoBehaviour
{
}
