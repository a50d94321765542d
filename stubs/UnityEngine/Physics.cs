// Stand-in for the Unity engine (UnityEngine.Physics): plain, written for this game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Casts against collider boxes, plain bodies and the contact pass; no forces, friction or spin.</summary>
	public static class Physics
	{
		/// <summary>Pairs in contact after the last pass.</summary>
		private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		#region Casts
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			First(Cast(ray.origin, 0f, ray.direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction, false).ToArray();

		/// <summary>Misses colliders the sphere starts inside.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			First(Cast(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

		/// <summary>As Unity, also gives colliders the sphere starts inside (distance 0, point zero, normal against the sweep).</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();

		private static bool First(List<RaycastHit> hits, out RaycastHit hit)
		{
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		/// <summary>The ray against every box grown by radius, nearest first.</summary>
		private static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query, bool overlaps)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero)
				return hits;
			Vector3 grow = Vector3.one * radius;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0 || c.isTrigger && query == QueryTriggerInteraction.Ignore)
					continue;
				Bounds box = c.bounds;
				Vector3 lo = box.min - grow, hi = box.max + grow;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					float o = Get(origin, i), di = Get(d, i);
					if (di == 0f)
					{
						if (o < Get(lo, i) || o > Get(hi, i))
							exit = float.NegativeInfinity;
						continue;
					}
					float t1 = (Get(lo, i) - o) / di, t2 = (Get(hi, i) - o) / di;
					if (t1 > t2)
						(t1, t2) = (t2, t1);
					if (t1 > enter)
					{
						enter = t1;
						axis = i;
					}
					exit = Mathf.Min(exit, t2);
				}
				if (enter > exit || enter > maxDistance || exit < 0f)
					continue;
				if (enter < 0f)
				{
					if (overlaps)
						hits.Add(new RaycastHit { point = Vector3.zero, normal = -d, distance = 0f, collider = c });
					continue;
				}
				Vector3 n = Axis(axis, -Mathf.Sign(Get(d, axis)));
				hits.Add(new RaycastHit { point = origin + d * enter - n * radius, normal = n, distance = enter, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
		#endregion

		#region Bodies
		/// <summary>
		/// Each body that is not frozen and has no enabled CharacterController beside it falls while
		/// useGravity, moves by its velocity and is pushed out of solid colliders of other
		/// hierarchies, losing the part of its velocity that ran into them.
		/// </summary>
		private static void MoveBodies(float dt)
		{
			foreach (GameObject go in Host.SceneObjects)
			{
				var body = go.GetComponent<Rigidbody>();
				var cc = go.GetComponent<CharacterController>();
				if (body == null || !go.activeInHierarchy || body.constraints == RigidbodyConstraints.FreezeAll || cc != null && cc.enabled)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				Vector3 motion = body.velocity * dt;
				go.transform.position += motion;
				foreach (Collider own in go.GetComponentsInChildren<Collider>())
					if (own.enabled && !own.isTrigger)
						foreach ((Collider _, Vector3 normal, Vector3 _) in Separate(go.transform, own, motion))
							body.velocity -= normal * Mathf.Min(0f, Vector3.Dot(body.velocity, normal));
			}
		}

		/// <summary>
		/// Moves the transform until own leaves every solid collider of another hierarchy it
		/// penetrates; gives each with the face normal pushed along and the middle of the contact.
		/// </summary>
		internal static List<(Collider collider, Vector3 normal, Vector3 point)> Separate(Transform moved, Collider own, Vector3 motion)
		{
			var hits = new List<(Collider, Vector3, Vector3)>();
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger || c.transform.root == moved.root || c is CharacterController cc && !cc.detectCollisions)
					continue;
				Bounds other = c.bounds;
				if (Push(own.bounds, other, out _) <= 1e-4f)
					continue;
				float depth = Push(own.bounds, other, out Vector3 normal, motion);
				moved.position += normal * depth;
				hits.Add((c, normal, Middle(own.bounds, other)));
			}
			return hits;
		}
		#endregion

		#region Contacts
		/// <summary>A fixed step: the bodies move, then the contact pass sends Enter/Stay/Exit messages for touching boxes of different hierarchies.</summary>
		internal static void Step()
		{
			MoveBodies(Time.fixedDeltaTime);
			var live = new List<Collider>();
			foreach (Collider c in Colliders())
				if (!(c is CharacterController cc) || cc.detectCollisions)
					live.Add(c);
			var now = new HashSet<(Collider, Collider)>();
			var sends = new List<(string, Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.transform.root == b.transform.root || Push(a.bounds, b.bounds, out _) < -1e-3f)
						continue;
					now.Add((a, b));
					sends.Add((contacts.Remove((a, b)) || contacts.Remove((b, a)) ? "Stay" : "Enter", a, b));
				}
			foreach ((Collider a, Collider b) in contacts)
				if (live.Contains(a) && live.Contains(b))
					sends.Add(("Exit", a, b));
			contacts = now;
			foreach ((string phase, Collider a, Collider b) in sends)
			{
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.Send("OnTrigger" + phase, b);
					b.gameObject.Send("OnTrigger" + phase, a);
				}
				else
				{
					a.gameObject.Send("OnCollision" + phase, Touch(a, b));
					b.gameObject.Send("OnCollision" + phase, Touch(b, a));
				}
			}
		}

		/// <summary>Forgets every contact.</summary>
		internal static void Reset()
		{
			contacts.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		/// <summary>The contact seen from self.</summary>
		private static Collision Touch(Collider self, Collider other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Push(a, b, out Vector3 normal);
			var contact = new ContactPoint { point = Middle(a, b), normal = normal };
			return new Collision { collider = other, relativeVelocity = Velocity(self) - Velocity(other), contacts = new[] { contact } };
		}

		/// <summary>Velocity of the body on the collider's object or a parent (zero without one).</summary>
		private static Vector3 Velocity(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				var body = t.GetComponent<Rigidbody>();
				if (body != null)
					return body.velocity;
			}
			return Vector3.zero;
		}
		#endregion

		#region Boxes
		/// <summary>Enabled colliders on live objects active in the hierarchy.</summary>
		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Host.SceneObjects)
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c != null && c.enabled)
							list.Add(c);
			return list;
		}

		/// <summary>
		/// Least depth that moves box a out of box b along an axis (negative: apart) and that
		/// direction, which is b's face normal toward a. Never pushes a further along its motion.
		/// </summary>
		internal static float Push(Bounds a, Bounds b, out Vector3 normal, Vector3 motion = default)
		{
			float best = float.PositiveInfinity;
			normal = Vector3.up;
			foreach (int i in new[] { 1, 0, 2 })
			{
				float up = Get(b.max, i) - Get(a.min, i), down = Get(a.max, i) - Get(b.min, i);
				if (up < best && Get(motion, i) <= 0f)
				{
					best = up;
					normal = Axis(i, 1f);
				}
				if (down < best && Get(motion, i) >= 0f)
				{
					best = down;
					normal = Axis(i, -1f);
				}
			}
			return best;
		}

		/// <summary>Centre of the overlap of two touching boxes.</summary>
		internal static Vector3 Middle(Bounds a, Bounds b) =>
			(Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) / 2f;

		private static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

		private static Vector3 Axis(int i, float sign) => new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);
		#endregion
	}
}
