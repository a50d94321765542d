// Stand-in for the Unity engine (UnityEngine.Rigidbody): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A body kept as data only: nothing moves it.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public RigidbodyConstraints constraints;

		public Vector3 velocity { get; set; }
	}

	/// <summary>Which axes a body may not move or turn on (Unity's values).</summary>
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}
}
