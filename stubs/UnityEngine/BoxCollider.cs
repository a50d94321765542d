// Stand-in for the Unity engine (UnityEngine.BoxCollider): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>A box collider.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox() => new Bounds(center, size);
	}
}
