// Stand-in for the game's native plugin: the baked lights it is handed are kept (by the light's id),
// as the plugin keeps them for its own vertex lighting; nothing is lit here.
using System.Collections.Generic;

public static class DD2NativeAPI
{
	public class BakedLight
	{
		public int Size;
		public float[][] Faces;
	}

	public static readonly Dictionary<int, BakedLight> BakedLights = new Dictionary<int, BakedLight>();

	public static void DD2Native_AddBakedLight(int id, float[] position, float range, float intensity, float[] color, int size, float[] posX, float[] posY, float[] posZ, float[] negX, float[] negY, float[] negZ)
	{
		BakedLights[id] = new BakedLight { Size = size, Faces = new[] { posX, posY, posZ, negX, negY, negZ } };
	}
}
