// Stand-in for the Unity engine (UnityEngine.Rigidbody): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A body the physics step moves by its velocity, falling while useGravity (Physics.Step).</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public RigidbodyConstraints constraints;
		public bool useGravity = true;

		public Vector3 velocity { get; set; }
	}

	/// <summary>Which axes a body may not move or turn on (Unity's values).</summary>
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}
}
