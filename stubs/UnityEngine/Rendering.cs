// Stand-in for the Unity engine's rendering components: they keep the values set on them and draw
// nothing. A particle system plays for its duration of game time after Play.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		Material m_Material;

		/// <summary>
		/// The renderer's material, a blank one until one is set.
		/// </summary>
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material((Shader)null)); }
			set { m_Material = value; }
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class LODGroup : Component
	{
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Animator : Behaviour
	{
	}

	public class ParticleSystem : Component, IFrameTick
	{
		public float duration = 1f;
		public bool playOnAwake = true;
		float m_Time = -1f;

		/// <summary>
		/// Playing for its duration from its start; a system that plays on awake counts from the frame it
		/// is made.
		/// </summary>
		public bool isPlaying
		{
			get { return (m_Time < 0f && playOnAwake) || (m_Time >= 0f && m_Time < duration); }
		}

		public bool IsAlive()
		{
			return isPlaying;
		}

		void IFrameTick.Tick(float deltaTime)
		{
			if (m_Time < 0f && playOnAwake)
			{
				playOnAwake = false;
				m_Time = 0f;
			}
			else if (m_Time >= 0f)
			{
				m_Time += deltaTime;
			}
		}
	}

	public enum SkinQuality
	{
		Auto = 0,
		Bone2 = 2
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public Bounds localBounds;
		public Transform lightProbeAnchor;
		public SkinQuality quality;
		public bool updateWhenOffscreen;
	}

	public enum LightType
	{
		Spot = 0,
		Point = 2
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float range = 10f;
		public float intensity = 1f;
		public Color color = Color.white;
	}
}
