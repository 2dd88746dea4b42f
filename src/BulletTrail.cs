using UnityEngine;

/// <summary>
/// A bullet's trail, drawn from its start to its end point; it goes by itself after its life time.
/// </summary>
public class BulletTrail : MonoBehaviour
{
	public float LifeTime = 0.3f;

	public Vector3 StartPoint
	{
		get; private set;
	}

	public Vector3 EndPoint
	{
		get; private set;
	}

	public virtual void Init(BulletTrailFactory.BulletTrailRequest request)
	{
		StartPoint = request.StartPoint;
		EndPoint = request.EndPoint;
		gameObject.tag = request.Tag ?? "Untagged";
		if (LifeTime > 0f)
		{
			Destroy(gameObject, LifeTime);
		}
	}
}
