// Stand-in for the Unity engine (UnityEngine.Mathf): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>Float maths in Unity's style (angles for Sin/Cos/Tan in radians).</summary>
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;

		#region Basic
		public static float Abs(float f) => System.Math.Abs(f);
		public static int Abs(int i) => System.Math.Abs(i);

		/// <summary>1 for zero or positive, -1 for negative.</summary>
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Floor(float f) => (float)System.Math.Floor(f);
		public static float Round(float f) => (float)System.Math.Round(f);
		public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);

		/// <summary>True when a and b differ by less than a tiny, size-relative amount.</summary>
		public static bool Approximately(float a, float b) => Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		#endregion

		#region Trigonometry
		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		public static float Tan(float f) => (float)System.Math.Tan(f);
		public static float Asin(float f) => (float)System.Math.Asin(f);
		public static float Acos(float f) => (float)System.Math.Acos(f);
		public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
		#endregion

		#region Interpolation
		/// <summary>a to b, t clamped to 0..1.</summary>
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		/// <summary>Where value lies between a and b, clamped to 0..1 (0 when a equals b).</summary>
		public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

		/// <summary>Wraps t into 0..length.</summary>
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);

		/// <summary>Moves current toward target by at most maxDelta.</summary>
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		#endregion
	}
}
