// Stand-in for the Unity engine (UnityEngine.Color): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>An RGBA colour with components in 0..1.</summary>
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color(0f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
		public static Color clear => new Color(0f, 0f, 0f, 0f);

		/// <summary>Component-wise interpolation, t clamped to 0..1.</summary>
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}
}
