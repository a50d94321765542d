// Stand-in for the Unity engine (UnityEngine.CapsuleCollider): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A capsule along local Y, seen as its bounding box.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Bounds LocalBox() => Capsule(center, radius, height);
	}
}
