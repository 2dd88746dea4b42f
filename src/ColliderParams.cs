using UnityEngine;

/// <summary>
/// A collider to add to a bone: its layer and offset.
/// </summary>
public class ColliderParams
{
	public int Layer;
	public Vector3 ColliderOffset;
}

/// <summary>
/// A capsule along the bone.
/// </summary>
public class CapsuleParams : ColliderParams
{
	public float ColliderRadius;
	public float ColliderLength;
}

/// <summary>
/// A sphere at the bone.
/// </summary>
public class ShpereParams : ColliderParams
{
	public float ColliderRadius;
}
