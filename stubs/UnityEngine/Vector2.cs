// Stand-in for the Unity engine (UnityEngine.Vector2): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A 2D vector (screen deltas, joystick, UI scale).</summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 one => new Vector2(1f, 1f);

		public float magnitude => Mathf.Sqrt(x * x + y * y);

		/// <summary>This vector with length 1; zero when the vector is (nearly) zero.</summary>
		public Vector2 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		#region Operators
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

		/// <summary>Drops z.</summary>
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		/// <summary>Sets z to 0.</summary>
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		#endregion
	}
}
