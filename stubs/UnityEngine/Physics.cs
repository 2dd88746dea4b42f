// Stand-in for the Unity engine's physics: rays and sphere overlaps against the colliders of the
// active objects, filtered by layer masks, and rigid bodies that fall under gravity. Bodies do not
// collide with each other.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			// Unity gives the attached rigid body's transform when the collider has a body and
			// falls back to the collider's own transform only otherwise. This stub always uses the
			// collider's transform.
			get { return collider != null ? collider.transform : null; }
		}
	}

	public enum CollisionDetectionMode
	{
		Discrete,
		Continuous
	}

	/// <summary>
	/// Layer names, as the project's settings give them (Assets/Layers.txt: "index name" lines) after
	/// Unity's built-in ones.
	/// </summary>
	public struct LayerMask
	{
		static string[] s_Names;

		static string[] Names
		{
			get
			{
				if (s_Names == null)
				{
					s_Names = new string[32];
					s_Names[0] = "Default";
					s_Names[1] = "TransparentFX";
					s_Names[2] = "Ignore Raycast";
					s_Names[4] = "Water";
					s_Names[5] = "UI";
					string file = Path.Combine(Application.dataPath, "Layers.txt");
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
						{
							string[] parts = line.Trim().Split(new[] { ' ' }, 2);
							s_Names[int.Parse(parts[0])] = parts[1].Trim();
						}
					}
				}
				return s_Names;
			}
		}

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(Names, layerName);
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Colliders(layerMask))
			{
				RaycastHit hit;
				if (collider.Intersect(ray, maxDistance, out hit))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();
		}
	}

	/// <summary>
	/// A body that moves its object by its velocity each frame, falling under gravity, while not
	/// kinematic.
	/// </summary>
	public class Rigidbody : Component, IFrameTick
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			// With Unity's default ForceMode.Force, torque acts over a physics step through the
			// inertia tensor. Here it changes angularVelocity at once, divided by mass alone.
			angularVelocity += transform.TransformDirection(torque) / mass;
		}

		/// <summary>
		/// A push away from the blast, weaker with distance, none beyond the radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = position - explosionPosition + Vector3.up * upwardsModifier;
			float distance = (position - explosionPosition).magnitude;
			if (distance <= explosionRadius)
			{
				// With Unity's default ForceMode.Force, the push is scaled by the physics time
				// step. Here the velocity jumps at once by force times falloff over mass: for
				// example, force 10, radius 5, distance 1 and mass 2 give a change of 4.
				velocity += away.normalized * explosionForce * (1f - distance / explosionRadius) / mass;
			}
		}

		/// <summary>
		/// Unity integrates bodies in fixed physics steps. Here a body moves once per ticked frame
		/// by that frame's deltaTime, so the path depends on the frame times.
		/// </summary>
		void IFrameTick.Tick(float deltaTime)
		{
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity += Physics.gravity * deltaTime;
			}
			transform.position += velocity * deltaTime;
			if (angularVelocity != Vector3.zero)
			{
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * deltaTime, angularVelocity.normalized) * transform.rotation;
			}
		}
	}
}
