// Stand-in for the Unity engine's colliders: box and sphere shapes in world space, with the ray and
// sphere tests that Physics runs over them.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// The first point where the ray enters the shape within maxDistance.
		/// </summary>
		internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			// A collider of any other kind is never hit or overlapped here, while Unity tests its
			// real shape.
			hit = default(RaycastHit);
			return false;
		}

		internal virtual bool Overlaps(Vector3 center, float radius)
		{
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
			Vector3 half = size * 0.5f;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(direction[i]) < 1e-9f)
				{
					if (origin[i] < -half[i] || origin[i] > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - origin[i]) / direction[i];
				float t2 = (half[i] - origin[i]) / direction[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > enter) { enter = t1; axis = i; }
				exit = Mathf.Min(exit, t2);
			}
			if (enter > exit || exit < 0f) return false;
			// A ray starting inside the box hits at distance 0; Unity's raycasts skip a collider
			// that contains the ray's origin.
			float along = Mathf.Max(enter, 0f);
			Vector3 local = origin + direction * along;
			Vector3 point = transform.TransformPoint(local + center);
			float distance = (point - ray.origin).magnitude;
			if (distance > maxDistance) return false;
			Vector3 normal = Vector3.zero;
			normal[axis] = direction[axis] > 0f ? -1f : 1f;
			hit = new RaycastHit { point = point, normal = transform.TransformDirection(normal).normalized, distance = distance, collider = this };
			return true;
		}

		internal override bool Overlaps(Vector3 position, float radius)
		{
			Vector3 local = transform.InverseTransformPoint(position) - center;
			Vector3 half = size * 0.5f;
			Vector3 closest = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
			return (transform.TransformPoint(closest + center) - position).sqrMagnitude <= radius * radius;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 toCenter = WorldCenter - ray.origin;
			float along = Vector3.Dot(toCenter, ray.direction);
			float squared = WorldRadius * WorldRadius - (toCenter.sqrMagnitude - along * along);
			if (squared < 0f) return false;
			float distance = along - Mathf.Sqrt(squared);
			// From inside the sphere the hit is where the ray leaves it; Unity would not detect
			// this collider at all.
			if (distance < 0f) distance = along + Mathf.Sqrt(squared);
			if (distance < 0f || distance > maxDistance) return false;
			Vector3 point = ray.GetPoint(distance);
			hit = new RaycastHit { point = point, normal = (point - WorldCenter).normalized, distance = distance, collider = this };
			return true;
		}

		internal override bool Overlaps(Vector3 position, float radius)
		{
			float reach = radius + WorldRadius;
			return (position - WorldCenter).sqrMagnitude <= reach * reach;
		}
	}

	/// <summary>
	/// A capsule along the local x, y or z axis (direction 0, 1 or 2): a segment with a radius.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		void Segment(out Vector3 a, out Vector3 b, out float worldRadius)
		{
			Vector3 axis = Vector3.zero;
			axis[direction] = Mathf.Max(0f, height * 0.5f - radius);
			a = transform.TransformPoint(center - axis);
			b = transform.TransformPoint(center + axis);
			Vector3 scale = transform.lossyScale;
			// The radius scales by the largest of all three axes here; Unity uses only the two
			// axes across the capsule's direction.
			worldRadius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
		}

		static Vector3 Closest(Vector3 a, Vector3 b, Vector3 point)
		{
			Vector3 ab = b - a;
			float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
			return a + ab * t;
		}

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Vector3 a, b;
			float worldRadius;
			Segment(out a, out b, out worldRadius);
			// Marches along the ray to the first point within the radius of the segment.
			float step = Mathf.Max(worldRadius * 0.05f, 0.001f);
			float end = Mathf.Min(maxDistance, (ray.origin - a).magnitude + (b - a).magnitude + worldRadius * 2f);
			// The marched hit may lie up to one step past the true surface, unlike Unity's exact
			// test.
			for (float distance = 0f; distance <= end; distance += step)
			{
				Vector3 point = ray.GetPoint(distance);
				Vector3 axisPoint = Closest(a, b, point);
				if ((point - axisPoint).sqrMagnitude <= worldRadius * worldRadius)
				{
					hit = new RaycastHit { point = point, normal = (point - axisPoint).normalized, distance = distance, collider = this };
					return true;
				}
			}
			return false;
		}

		internal override bool Overlaps(Vector3 position, float sphereRadius)
		{
			Vector3 a, b;
			float worldRadius;
			Segment(out a, out b, out worldRadius);
			float reach = worldRadius + sphereRadius;
			return (position - Closest(a, b, position)).sqrMagnitude <= reach * reach;
		}
	}
}
