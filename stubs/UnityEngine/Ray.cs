// Stand-in for the Unity engine (UnityEngine.Ray, UnityEngine.RaycastHit): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A ray; its direction is kept normalized.</summary>
	public struct Ray
	{
		private Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			dir = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get => dir; set => dir = value.normalized; }
	}

	/// <summary>What a cast hit.</summary>
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
	}
}
