/*
 * Has no members and carries no data or behaviour of its own.
 */
using UnityEngine;

public class ShadowGhostEmulator : MonoBehaviour
{
}
