// Stand-in for the Unity engine (UnityEngine.Bounds): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>An axis-aligned box given by its centre and extents (half size).</summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size
		{
			get => extents * 2f;
			set => extents = value * 0.5f;
		}

		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		/// <summary>True when the point is inside or on the box.</summary>
		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		/// <summary>True when the boxes overlap or touch.</summary>
		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		/// <summary>Grows the box to hold the point.</summary>
		public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));

		/// <summary>Grows the box to hold the other box.</summary>
		public void Encapsulate(Bounds o) => SetMinMax(Vector3.Min(min, o.min), Vector3.Max(max, o.max));

		void SetMinMax(Vector3 a, Vector3 b)
		{
			extents = (b - a) * 0.5f;
			center = a + extents;
		}
	}
}
