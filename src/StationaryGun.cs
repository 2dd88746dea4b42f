using UnityEngine;

/// <summary>
/// A mounted gun placed at a vantage point.
/// </summary>
public class StationaryGun : MonoBehaviour
{
}
