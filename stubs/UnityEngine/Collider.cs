// Stand-in for the Unity engine (UnityEngine.Collider): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A collider, seen by the plain physics as a box in world space.</summary>
	public class Collider : Component
	{
		/// <summary>Own flag: a disabled collider takes no part in queries or contacts.</summary>
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world box: the bounds of the local box's corners in world space.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox();
				Vector3 e = local.extents;
				var box = new Bounds(transform.TransformPoint(local.center - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
					box.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) != 0 ? -e.x : e.x, (i & 2) != 0 ? -e.y : e.y, (i & 4) != 0 ? -e.z : e.z)));
				return box;
			}
		}

		/// <summary>The box in local space.</summary>
		internal virtual Bounds LocalBox() => new Bounds(Vector3.zero, Vector3.zero);

		/// <summary>The local box of a capsule along local Y.</summary>
		internal static Bounds Capsule(Vector3 center, float radius, float height) =>
			new Bounds(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius));
	}
}
