using UnityEngine;

/// <summary>
/// Draws bullet trails from the trail prefab views under Resources/Trails.
/// </summary>
public static class BulletTrailFactory
{
	public class BulletTrailRequest
	{
		public string Name;
		public Vector3 StartPoint;
		public Vector3 EndPoint;
		public Vector3 MiddlePoint;
		public string Tag;
	}

	/// <summary>
	/// The named trail from start to end, or null for a weapon with no trail.
	/// </summary>
	public static BulletTrail Create(BulletTrailRequest request)
	{
		GameObject prefab = string.IsNullOrEmpty(request.Name) ? null : Resources.Load("Trails/" + request.Name) as GameObject;
		if (prefab == null)
		{
			return null;
		}
		BulletTrail trail = ((GameObject)Object.Instantiate(prefab, request.MiddlePoint, Quaternion.identity)).GetComponent<BulletTrail>();
		trail.name = prefab.name;
		trail.Init(request);
		return trail;
	}

	public static void Destroy(BulletTrail trail)
	{
		Object.Destroy(trail.gameObject);
	}
}
