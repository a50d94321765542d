// Stand-in for the Unity engine (UnityEngine.Screen): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>The screen, as the host sets it.</summary>
	public static class Screen
	{
		/// <summary>In pixels (Host.ScreenWidth).</summary>
		public static int width => Host.ScreenWidth;
	}
}
