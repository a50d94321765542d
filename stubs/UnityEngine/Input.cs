// Stand-in for the Unity engine (UnityEngine.Input): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>The mouse, as Host.SetMouse leaves it; only the left button (0) exists.</summary>
	public static class Input
	{
		static bool held, down, up;

		/// <summary>In pixels.</summary>
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) => button == 0 && held;

		/// <summary>True only in the frame after the button went down.</summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;

		/// <summary>True only in the frame after the button went up.</summary>
		public static bool GetMouseButtonUp(int button) => button == 0 && up;

		internal static void Set(Vector3 position, bool leftButtonHeld)
		{
			mousePosition = position;
			if (held != leftButtonHeld)
			{
				held = leftButtonHeld;
				down |= held;
				up |= !held;
			}
		}

		internal static void EndFrame() => down = up = false;

		internal static void Reset()
		{
			EndFrame();
			held = false;
			mousePosition = Vector3.zero;
		}
	}
}
