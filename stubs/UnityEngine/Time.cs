// Stand-in for the Unity engine (UnityEngine.Time): advanced by Engine.RunFrame, never by the clock.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float time { get; private set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		public static float timeSinceLevelLoad { get; private set; }

		public static int frameCount { get; private set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float unscaledDelta)
		{
			frameCount++;
			unscaledDeltaTime = unscaledDelta;
			unscaledTime += unscaledDelta;
			realtimeSinceStartup += unscaledDelta;
			deltaTime = Mathf.Min(unscaledDelta, maximumDeltaTime) * s_TimeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset()
		{
			s_TimeScale = 1f;
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			timeSinceLevelLoad = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
		}

		internal static void LevelLoaded()
		{
			timeSinceLevelLoad = 0f;
		}
	}
}
