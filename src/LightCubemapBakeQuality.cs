/// <summary>
/// The size of a light's baked occlusion cubemap: 32, 64, 128 or 256 texels a side.
/// </summary>
public enum LightCubemapBakeQuality
{
	LightBakeQualityLow,
	LightBakeQualityMeidum,
	LightBakeQualityHigh,
	LightBakeQualityUltraHigh
}
