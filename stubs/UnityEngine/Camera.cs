// Stand-in for the Unity engine (UnityEngine.Camera): projection math between world, screen and
// viewport points. Nothing is drawn: a render to a cubemap clears its faces to the background colour.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		[SerializeField]
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
		}

		/// <summary>
		/// The faces in the mask (bit i for face i) are cleared to the background colour.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap, int faceMask)
		{
			for (int face = 0; face < 6; face++)
			{
				if ((faceMask & (1 << face)) != 0)
				{
					cubemap.SetPixels(Enumerable.Repeat(backgroundColor, cubemap.width * cubemap.width).ToArray(), (CubemapFace)face);
				}
			}
			return true;
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>(); }
		}

		public Rect pixelRect
		{
			get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
		}

		public float aspect
		{
			get { return pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f; }
		}

		/// <summary>x and y in [-1, 1] across the view; z the distance along the view direction.</summary>
		Vector3 ToView(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float halfHeight = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (halfHeight == 0f) halfHeight = 1E-06f;
			return new Vector3(local.x / (halfHeight * aspect), local.y / halfHeight, local.z);
		}

		Vector3 FromView(Vector3 view)
		{
			float halfHeight = orthographic ? orthographicSize : view.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3(view.x * halfHeight * aspect, view.y * halfHeight, view.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = ToView(position);
			return new Vector3((view.x + 1f) * 0.5f, (view.y + 1f) * 0.5f, view.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return FromView(new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			Rect pixels = pixelRect;
			return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return ViewportToWorldPoint(new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z));
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		/// <summary>
		/// The ray from the camera through a screen point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			Vector3 origin = orthographic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
			return new Ray(origin, far - origin);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 800;
	}

	public static class SystemInfo
	{
		public static int graphicsShaderLevel
		{
			get { return 30; }
		}
	}
}
