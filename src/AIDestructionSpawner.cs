/*
 * Spawner type that adds no members to AISpawnObject.
 */
using UnityEngine;

public class AIDestructionSpawner : AISpawnObject
{
}
