// Stand-in for the Unity engine's AnimationCurve: keys of time and value, read on straight lines
// between them (Unity's tangents are not kept), held flat before the first key and after the last.
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
	}

	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
