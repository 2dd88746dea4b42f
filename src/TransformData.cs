using System;
using UnityEngine;

/// <summary>
/// Where an object stood and how it was turned.
/// </summary>
[Serializable]
public class TransformData
{
	public Vector3 Position;
	public Quaternion Rotation;

	public TransformData(Transform transform)
	{
		Position = transform.position;
		Rotation = transform.rotation;
	}
}
