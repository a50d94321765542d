// Stand-in for the Unity engine (UnityEngine.Time): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>The clocks, advanced by Host.Frame.</summary>
	public static class Time
	{
		/// <summary>Game, unscaled and real clocks in seconds, kept as doubles.</summary>
		internal static double now, unscaledNow, real;

		/// <summary>The scaled frame time; the fixed step inside fixed steps.</summary>
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float time => (float)now;
		public static float unscaledTime => (float)unscaledNow;
		public static float realtimeSinceStartup => (float)real;

		internal static void Reset()
		{
			now = unscaledNow = real = 0;
			deltaTime = unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
