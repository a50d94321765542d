// Stand-in for the Unity engine (UnityEngine.Collision, ContactPoint, ControllerColliderHit): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A contact between two solid colliders, seen from one side.</summary>
	public class Collision
	{
		/// <summary>The other collider.</summary>
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		/// <summary>Own body's velocity minus the other's.</summary>
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	/// <summary>One contact point; the normal points from the other collider toward this one.</summary>
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	/// <summary>A collider a CharacterController ran into during Move.</summary>
	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		/// <summary>The collider that was hit.</summary>
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
	}
}
