// Stand-in for the Unity engine (UnityEngine.CharacterController): plain, written for this game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A capsule along local Y that moves by Move and is pushed out of solid colliders.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		/// <summary>False: the contact pass and other controllers ignore this one.</summary>
		public bool detectCollisions { get; set; } = true;

		internal override Bounds LocalBox() => Capsule(center, radius, height);

		/// <summary>
		/// Moves the transform by motion, then pushes the box out of every penetrated solid collider
		/// of another hierarchy and sends OnControllerColliderHit for each.
		/// </summary>
		public void Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return;
			transform.position += motion;
			var hits = new List<ControllerColliderHit>();
			foreach ((Collider c, Vector3 normal, Vector3 point) in Physics.Separate(transform, this, motion))
				hits.Add(new ControllerColliderHit { controller = this, collider = c, moveDirection = motion.normalized, normal = normal, point = point });
			foreach (ControllerColliderHit hit in hits)
				gameObject.Send("OnControllerColliderHit", hit);
		}
	}
}
