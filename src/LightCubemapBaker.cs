/*
 * Captures depth around a light into six float arrays, one per cube face, for shadowed per-vertex
 * lighting or for handing to native code. Bake must run first. It renders once through a hidden
 * temporary camera with a replacement shader, keeps each face's red channel, then destroys the
 * camera and the cubemap. The other public methods return early while the component is disabled,
 * which Bake does for lights under another preset.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Light))]
[Serializable]
public class LightCubemapBaker : MonoBehaviour
{
	public LightCubemapBakeQuality BakeQuality = LightCubemapBakeQuality.LightBakeQualityHigh;

	private Cubemap _cubeTexture;

	/// <summary>
	/// Face edge in pixels, set by Bake from BakeQuality. The float copy below is kept equal for
	/// the projection math.
	/// </summary>
	private int _cubemapTextureSize = 128;

	private float _cubemapTextureSizeF = 128f;

	private float[] _distance_neg_x;

	private float[] _distance_pos_x;

	private float[] _distance_neg_y;

	private float[] _distance_pos_y;

	private float[] _distance_neg_z;

	private float[] _distance_pos_z;

	/// <summary>
	/// Set only by a completed Bake; AddNativeBaker sends nothing until it is true.
	/// </summary>
	private bool baked;

	public void Bake(LightmapPreset currentLP)
	{
		LightmapPreset componentInParent = base.gameObject.GetComponentInParent<LightmapPreset>();
		// A light under a different LightmapPreset is switched off instead of baked. A light with
		// no preset above it always bakes.
		if (componentInParent != null && currentLP != componentInParent)
		{
			base.enabled = false;
			return;
		}
		// A quality value not listed here keeps the previous size, which is 128 at start.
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
		camera.SetReplacementShader(Shader.Find("DD2/Internal/CustomDepth"), string.Empty);
		// 63 sets the low six bits of the face mask, one per face, so all six faces are rendered.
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
		LevelBuilderUtility.DestroySafe(gameObject);
		LevelBuilderUtility.DestroySafe(this._cubeTexture);
		this._cubeTexture = null;
		this.baked = true;
	}

	public void AddNativeBaker()
	{
		if (!base.enabled || !this.baked)
		{
			return;
		}
		Vector3 position = base.transform.position;
		Light light = base.gameObject.light;
		// The face arrays go to native code as positive X, Y, Z first, then negative X, Y, Z.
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

	private void ConvertPixelsToDistance(ref Color[] pixels, out float[] distances)
	{
		// Each array holds size*size red values in row-major order; the pixels themselves are left
		// unchanged.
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
	/// Requires a prior Bake, since it indexes the face arrays. Returns 0 when the stored depth
	/// falls short of the vertex, otherwise the attenuated N·L term.
	/// </summary>
	public float CalculateLightingValue(Vector3 vertexPos, Vector3 normal)
	{
		if (!base.enabled)
		{
			return 0f;
		}
		Vector3 direction = vertexPos - base.transform.position;
		float distance = direction.magnitude;
		direction /= distance;
		float ndotl = Mathf.Clamp01(Vector3.Dot(-direction, normal));
		float absX = Mathf.Abs(direction.x);
		float absY = Mathf.Abs(direction.y);
		float absZ = Mathf.Abs(direction.z);
		float faceU;
		float faceV;
		float faceAxis;
		float[] faceDistances;
		// The largest absolute component picks the face. Exact ties between the largest components
		// fall through to the Z faces.
		if (absX > absY && absX > absZ)
		{
			if (direction.x > 0f)
			{
				faceU = -direction.z;
				faceV = -direction.y;
				faceAxis = direction.x;
				faceDistances = this._distance_pos_x;
			}
			else
			{
				faceU = direction.z;
				faceV = -direction.y;
				faceAxis = direction.x;
				faceDistances = this._distance_neg_x;
			}
		}
		else if (absY > absX && absY > absZ)
		{
			if (direction.y > 0f)
			{
				faceU = direction.x;
				faceV = direction.z;
				faceAxis = direction.y;
				faceDistances = this._distance_pos_y;
			}
			else
			{
				faceU = direction.x;
				faceV = -direction.z;
				faceAxis = direction.y;
				faceDistances = this._distance_neg_y;
			}
		}
		else if (direction.z > 0f)
		{
			faceU = direction.x;
			faceV = -direction.y;
			faceAxis = direction.z;
			faceDistances = this._distance_pos_z;
		}
		else
		{
			faceU = -direction.x;
			faceV = -direction.y;
			faceAxis = direction.z;
			faceDistances = this._distance_neg_z;
		}
		// |u| and |v| never exceed |axis|, so each coordinate is in [0,1] before scaling and the
		// index is never negative. E.g. direction (0.6, 0.8, 0) at size 128 picks +Y with a scale
		// of 0.625, giving pixel (112, 64).
		float projectionScale = 0.5f / Mathf.Abs(faceAxis);
		int pixelX = Mathf.FloorToInt((faceU * projectionScale + 0.5f) * this._cubemapTextureSizeF);
		int pixelY = Mathf.FloorToInt((faceV * projectionScale + 0.5f) * this._cubemapTextureSizeF);
		// The coordinate reaches the size exactly at the face edge, so the index is clamped to
		// size-1.
		pixelX = ((pixelX >= this._cubemapTextureSize) ? (this._cubemapTextureSize - 1) : pixelX);
		pixelY = ((pixelY >= this._cubemapTextureSize) ? (this._cubemapTextureSize - 1) : pixelY);
		float storedDepth = faceDistances[pixelY * this._cubemapTextureSize + pixelX];
		// The distance is divided by 20 before comparing. The vertex counts as lit unless the
		// stored value falls more than 0.1 short of that.
		float scaledDistance = distance / 20f;
		return (storedDepth > scaledDistance - 0.1f) ? this.CalcAttenuation(distance + 0.0001f, ndotl) : 0f;
	}

	private float CalcAttenuation(float dist, float ndotl)
	{
		// Falloff is range/(range+dist), squared. E.g. range 10 at distance 10 gives 0.25, which
		// is then multiplied by ndotl and intensity.
		float range = base.light.range;
		float intensity = base.light.intensity;
		float falloff = range / (range + dist);
		return falloff * falloff * ndotl * intensity;
	}
}
