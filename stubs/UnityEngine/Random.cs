// Stand-in for the Unity engine (UnityEngine.Random): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>Random numbers from one shared generator.</summary>
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		/// <summary>A float in 0..1 (both ends included).</summary>
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

		/// <summary>A float in min..max (both ends included).</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>An int in min..max-1 (max excluded); min when the range is empty.</summary>
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

		/// <summary>A point inside a sphere of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (p.sqrMagnitude > 1f);
				return p;
			}
		}

		/// <summary>A point inside a circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
				while (p.x * p.x + p.y * p.y > 1f);
				return p;
			}
		}
	}
}
