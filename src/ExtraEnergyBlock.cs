using UnityEngine;

/// <summary>
/// The energy popup's block with the price of an instant refill (a prefab view).
/// </summary>
public class ExtraEnergyBlock : MonoBehaviour
{
}
