// Stand-in for the Unity engine (UnityEngine.Quaternion): plain, written for this game's scripts.
using System;

namespace UnityEngine
{
	/// <summary>A rotation (unit quaternion), angles in degrees, Unity's Euler order Z, then X, then Y.</summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		#region Construction
		/// <summary>A rotation of angle degrees about axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360.0, s = Math.Sin(h);
			return new Quaternion((float)(n.x * s), (float)(n.y * s), (float)(n.z * s), (float)Math.Cos(h));
		}

		/// <summary>Rotates z degrees about Z, then x about X, then y about Y.</summary>
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		/// <summary>A rotation whose forward is forward and whose up is as close to upwards as possible.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
				r = Vector3.Cross(Mathf.Abs(f.x) > 0.9f ? Vector3.up : Vector3.Cross(f, Vector3.right), f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Matrix columns r, u, f to quaternion.
			double t = r.x + u.y + f.z, s;
			if (t > 0)
			{
				s = Math.Sqrt(t + 1) * 2;
				return new Quaternion((float)((u.z - f.y) / s), (float)((f.x - r.z) / s), (float)((r.y - u.x) / s), (float)(s / 4));
			}
			if (r.x > u.y && r.x > f.z)
			{
				s = Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion((float)(s / 4), (float)((u.x + r.y) / s), (float)((f.x + r.z) / s), (float)((u.z - f.y) / s));
			}
			if (u.y > f.z)
			{
				s = Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((float)((u.x + r.y) / s), (float)(s / 4), (float)((f.y + u.z) / s), (float)((f.x - r.z) / s));
			}
			s = Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((float)((f.x + r.z) / s), (float)((f.y + u.z) / s), (float)(s / 4), (float)((r.y - u.x) / s));
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		#endregion

		#region Euler angles
		/// <summary>Euler angles with each component in 0..360; Euler(eulerAngles) gives this rotation back.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				// Entries of the rotation matrix Ry * Rx * Rz.
				double m00 = 1.0 - 2.0 * ((double)y * y + (double)z * z), m10 = 2.0 * ((double)x * y + (double)w * z);
				double m20 = 2.0 * ((double)x * z - (double)w * y), m02 = 2.0 * ((double)x * z + (double)w * y);
				double m12 = 2.0 * ((double)y * z - (double)w * x), m22 = 1.0 - 2.0 * ((double)x * x + (double)y * y);
				double m11 = 1.0 - 2.0 * ((double)x * x + (double)z * z), cx = Math.Sqrt(m10 * m10 + m11 * m11);
				double ax = Math.Atan2(-m12, cx), sa = Math.Sin(ax), ca = Math.Cos(ax);
				// Looking straight up or down only y and z together are known: then z comes out 0.
				double ay = cx > 1e-6 ? Math.Atan2(m02, m22) : Math.Atan2(-m20, m00), sb = Math.Sin(ay), cb = Math.Cos(ay);
				// z from what is left after undoing y and x, so the three always give this rotation back.
				double az = Math.Atan2(ca * m10 + sa * (sb * m00 + cb * m20), cb * m00 - sb * m20);
				return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
			}
			set => this = Euler(value);
		}

		static float Wrap(double radians)
		{
			float d = (float)(radians * 180.0 / Math.PI);
			if (d <= 0f)
				d += 360f;
			return d >= 360f ? d - 360f : d;
		}
		#endregion

		#region Operations
		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		/// <summary>The opposite rotation.</summary>
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		/// <summary>The angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return d > 1f - 1e-6f ? 0f : Mathf.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float m = Mathf.Sqrt(Dot(q, q));
			return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public void Normalize() => this = Normalize(this);

		/// <summary>Normalized linear interpolation along the short way, t clamped to 0..1.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float s = Dot(a, b) < 0f ? -t : t, r = 1f - t;
			return Normalize(new Quaternion(a.x * r + b.x * s, a.y * r + b.y * s, a.z * r + b.z * s, a.w * r + b.w * s));
		}

		/// <summary>Spherical interpolation along the short way, t clamped to 0..1.</summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			double d = Dot(a, b), sign = 1;
			if (d < 0)
			{
				d = -d;
				sign = -1;
			}
			if (d > 0.9995)
				return Lerp(a, b, t);
			double th = Math.Acos(d), sn = Math.Sin(th), r = Math.Sin((1 - t) * th) / sn, s = sign * Math.Sin(t * th) / sn;
			return new Quaternion((float)(a.x * r + b.x * s), (float)(a.y * r + b.y * s), (float)(a.z * r + b.z * s), (float)(a.w * r + b.w * s));
		}
		#endregion

		#region Operators
		/// <summary>Applies b first, then a.</summary>
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		/// <summary>Rotates the vector.</summary>
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>Approximate, as in Unity: true when the dot product is above 1 - 1e-6.</summary>
		public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - 1e-6f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
		#endregion

		public override bool Equals(object other) => other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
	}
}
