// Stand-in for the Unity engine's rendering assets (Material, Shader, Texture): they keep the values
// set on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader here, while Unity returns null when no shader of that
			// name is found.
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public enum CubemapFace
	{
		PositiveX,
		NegativeX,
		PositiveY,
		NegativeY,
		PositiveZ,
		NegativeZ
	}

	/// <summary>
	/// Six square faces of colours.
	/// </summary>
	public class Cubemap : Texture
	{
		readonly Color[][] m_Faces = new Color[6][];

		/// <summary>
		/// The format and mipmap arguments are ignored here, unlike Unity.
		/// </summary>
		public Cubemap(int size, TextureFormat format, bool mipmap)
		{
			width = height = size;
			for (int face = 0; face < 6; face++)
			{
				m_Faces[face] = new Color[size * size];
			}
		}

		public Color[] GetPixels(CubemapFace face)
		{
			return (Color[])m_Faces[(int)face].Clone();
		}

		public void SetPixels(Color[] colors, CubemapFace face)
		{
			colors.CopyTo(m_Faces[(int)face], 0);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public Shader shader;
		public string[] shaderKeywords = new string[0];

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			m_Values = new Dictionary<string, object>(source.m_Values);
		}

		public void SetColor(string propertyName, Color value) { m_Values[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
		public Color GetColor(string propertyName) { return m_Values.TryGetValue(propertyName, out object v) ? (Color)v : Color.white; }
		public float GetFloat(string propertyName) { return m_Values.TryGetValue(propertyName, out object v) ? (float)v : 0f; }
		public Vector4 GetVector(string propertyName) { return m_Values.TryGetValue(propertyName, out object v) ? (Vector4)v : Vector4.zero; }
	}
}
