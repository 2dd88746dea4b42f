// Stand-in for Unity's Standard Assets water: marks a water surface; nothing is drawn.
using UnityEngine;

public class Water : MonoBehaviour
{
}
