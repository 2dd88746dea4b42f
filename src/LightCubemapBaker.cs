using System;
using UnityEngine;

/// <summary>
/// Samples occlusion distances around a light into six cubemap faces, then uses them to light
/// vertices on the CPU or passes them to native code.
/// </summary>
[RequireComponent(typeof(Light))]
[Serializable]
public class LightCubemapBaker : MonoBehaviour
{
	public LightCubemapBakeQuality BakeQuality = LightCubemapBakeQuality.LightBakeQualityHigh;

	private Cubemap _cubeTexture;

	private int _cubemapTextureSize = 128;

	private float _cubemapTextureSizeF = 128f;

	private float[] _distance_neg_x;

	private float[] _distance_pos_x;

	private float[] _distance_neg_y;

	private float[] _distance_pos_y;

	private float[] _distance_neg_z;

	private float[] _distance_pos_z;

	private bool baked;

	/// <summary>
	/// When this light sits under a different LightmapPreset than the one being baked, the
	/// component disables itself. It then returns 0 or black from the lighting queries and is
	/// skipped by AddNativeBaker.
	/// </summary>
	public void Bake(LightmapPreset currentLP)
	{
		LightmapPreset componentInParent = base.gameObject.GetComponentInParent<LightmapPreset>();
		if (componentInParent != null && currentLP != componentInParent)
		{
			base.enabled = false;
			return;
		}
		switch (this.BakeQuality)
		{
		case LightCubemapBakeQuality.LightBakeQualityLow:
			this._cubemapTextureSize = 32;
			this._cubemapTextureSizeF = 32f;
			break;
		case LightCubemapBakeQuality.LightBakeQualityMeidum:
			this._cubemapTextureSize = 64;
			this._cubemapTextureSizeF = 64f;
			break;
		case LightCubemapBakeQuality.LightBakeQualityHigh:
			this._cubemapTextureSize = 128;
			this._cubemapTextureSizeF = 128f;
			break;
		case LightCubemapBakeQuality.LightBakeQualityUltraHigh:
			this._cubemapTextureSize = 256;
			this._cubemapTextureSizeF = 256f;
			break;
		}
		Camera camera = null;
		// A hidden, disabled camera is used, so it renders only through RenderToCubemap and is
		// never saved with the scene.
		GameObject gameObject = new GameObject("CubemapCamera", new Type[]
		{
			typeof(Camera)
		});
		gameObject.hideFlags = HideFlags.HideAndDontSave;
		gameObject.transform.position = base.transform.position;
		gameObject.transform.rotation = Quaternion.identity;
		camera = gameObject.camera;
		camera.farClipPlane = 1000f;
		camera.enabled = false;
		this._cubeTexture = new Cubemap(this._cubemapTextureSize, TextureFormat.ARGB32, false);
		this._cubeTexture.hideFlags = HideFlags.HideAndDontSave;
		camera.transform.position = base.transform.position;
		// The replacement shader writes depth into the colour output, so the red channel holds a
		// distance value instead of a colour.
		camera.SetReplacementShader(Shader.Find("DD2/Internal/CustomDepth"), string.Empty);
		// Face mask 63 sets all six face bits, so every face is rendered.
		camera.RenderToCubemap(this._cubeTexture, 63);
		Color[] pixels = this._cubeTexture.GetPixels(CubemapFace.NegativeX);
		this.ConvertPixelsToDistance(ref pixels, out this._distance_neg_x);
		pixels = this._cubeTexture.GetPixels(CubemapFace.NegativeY);
		this.ConvertPixelsToDistance(ref pixels, out this._distance_neg_y);
		pixels = this._cubeTexture.GetPixels(CubemapFace.NegativeZ);
		this.ConvertPixelsToDistance(ref pixels, out this._distance_neg_z);
		pixels = this._cubeTexture.GetPixels(CubemapFace.PositiveX);
		this.ConvertPixelsToDistance(ref pixels, out this._distance_pos_x);
		pixels = this._cubeTexture.GetPixels(CubemapFace.PositiveY);
		this.ConvertPixelsToDistance(ref pixels, out this._distance_pos_y);
		pixels = this._cubeTexture.GetPixels(CubemapFace.PositiveZ);
		this.ConvertPixelsToDistance(ref pixels, out this._distance_pos_z);
		// Only the six distance arrays are kept. The temporary camera and cubemap are destroyed.
		LevelBuilderUtility.DestroySafe(gameObject);
		LevelBuilderUtility.DestroySafe(this._cubeTexture);
		this._cubeTexture = null;
		this.baked = true;
	}

	/// <summary>
	/// Sends the baked data to native code. Each face array holds size*size floats, in the order
	/// +X, +Y, +Z, -X, -Y, -Z.
	/// </summary>
	public void AddNativeBaker()
	{
		if (!base.enabled || !this.baked)
		{
			return;
		}
		Vector3 position = base.transform.position;
		Light light = base.gameObject.light;
		DD2NativeAPI.DD2Native_AddBakedLight(base.GetInstanceID(), new float[]
		{
			position.x,
			position.y,
			position.z
		}, light.range, light.intensity, new float[]
		{
			light.color.r,
			light.color.g,
			light.color.b,
			light.color.a
		}, this._cubemapTextureSize, this._distance_pos_x, this._distance_pos_y, this._distance_pos_z, this._distance_neg_x, this._distance_neg_y, this._distance_neg_z);
	}

	/// <summary>
	/// Keeps only the red channel, which holds the depth written by the replacement shader.
	/// </summary>
	private void ConvertPixelsToDistance(ref Color[] pixels, out float[] distances)
	{
		distances = new float[pixels.Length];
		for (int i = 0; i < pixels.Length; i++)
		{
			distances[i] = pixels[i].r;
		}
	}

	public Color CalculateLightingColor(Vector3 vertexPos, Vector3 normal)
	{
		if (!base.enabled)
		{
			return Color.black;
		}
		return base.light.color * this.CalculateLightingValue(vertexPos, normal);
	}

	/// <summary>
	/// Picks the cube face along the dominant axis of the light-to-vertex direction and projects
	/// the direction onto that face. The vertex is lit only when the stored depth is not closer
	/// than its own distance.
	/// </summary>
	public float CalculateLightingValue(Vector3 vertexPos, Vector3 normal)
	{
		if (!base.enabled)
		{
			return 0f;
		}
		Vector3 vector = vertexPos - base.transform.position;
		// A vertex exactly at the light's position gives zero length, and dividing by it produces
		// NaN.
		float num = vector.magnitude;
		vector /= num;
		float num2 = Mathf.Clamp01(Vector3.Dot(-vector, normal));
		float num3 = Mathf.Abs(vector.x);
		float num4 = Mathf.Abs(vector.y);
		float num5 = Mathf.Abs(vector.z);
		float num7;
		float num8;
		float num9;
		float[] array;
		if (num3 > num4 && num3 > num5)
		{
			if (vector.x > 0f)
			{
				num7 = -vector.z;
				num8 = -vector.y;
				num9 = vector.x;
				array = this._distance_pos_x;
			}
			else
			{
				num7 = vector.z;
				num8 = -vector.y;
				num9 = vector.x;
				array = this._distance_neg_x;
			}
		}
		else if (num4 > num3 && num4 > num5)
		{
			if (vector.y > 0f)
			{
				num7 = vector.x;
				num8 = vector.z;
				num9 = vector.y;
				array = this._distance_pos_y;
			}
			else
			{
				num7 = vector.x;
				num8 = -vector.z;
				num9 = vector.y;
				array = this._distance_neg_y;
			}
		}
		else if (vector.z > 0f)
		{
			num7 = vector.x;
			num8 = -vector.y;
			num9 = vector.z;
			array = this._distance_pos_z;
		}
		else
		{
			num7 = -vector.x;
			num8 = -vector.y;
			num9 = vector.z;
			array = this._distance_neg_z;
		}
		// Projects onto the face with the axis as its major coordinate. For example, at size 64 a
		// direction of (1, 0, 0.5) gives u = (0.5*0.5 + 0.5)*64 = 48.
		float num10 = 0.5f / Mathf.Abs(num9);
		int num11 = Mathf.FloorToInt((num7 * num10 + 0.5f) * this._cubemapTextureSizeF);
		int num12 = Mathf.FloorToInt((num8 * num10 + 0.5f) * this._cubemapTextureSizeF);
		// The coordinate reaches the size exactly at the face edge, so the index is clamped to
		// size-1.
		num11 = ((num11 >= this._cubemapTextureSize) ? (this._cubemapTextureSize - 1) : num11);
		num12 = ((num12 >= this._cubemapTextureSize) ? (this._cubemapTextureSize - 1) : num12);
		float num13 = array[num12 * this._cubemapTextureSize + num11];
		// The depth is compared on a distance/20 scale, with a 0.1 tolerance to avoid
		// self-shadowing.
		float num14 = num / 20f;
		// The small offset keeps the distance away from zero before attenuation is computed.
		return (num13 > num14 - 0.1f) ? this.CalcAttenuation(num + 0.0001f, num2) : 0f;
	}

	/// <summary>
	/// Attenuation is (range/(range+dist))² * N·L * intensity. For example, with range 10, dist 10,
	/// ndotl 1 and intensity 1, the result is 0.25.
	/// </summary>
	private float CalcAttenuation(float dist, float ndotl)
	{
		float range = base.light.range;
		float intensity = base.light.intensity;
		float num = range / (range + dist);
		return num * num * ndotl * intensity;
	}
}
