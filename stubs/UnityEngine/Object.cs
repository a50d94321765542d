// Stand-in for the Unity engine (UnityEngine.Object): plain, written for this game's scripts.
using System.Linq;

namespace UnityEngine
{
	/// <summary>Base of everything the engine keeps: a name, an id, and "destroyed compares equal to null".</summary>
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		readonly int run = Host.run;
		internal string objName = "";
		internal bool destroyed;

		/// <summary>Not destroyed, and made in the current run (see Host.Reset).</summary>
		internal bool Alive => !destroyed && run == Host.run;

		/// <summary>A component's name is its GameObject's.</summary>
		public string name
		{
			get => this is Component c ? c.gameObject.objName : objName;
			set
			{
				if (this is Component c)
					c.gameObject.objName = value;
				else
					objName = value;
			}
		}

		public int GetInstanceID() => id;

		public override int GetHashCode() => id;

		public override bool Equals(object other) => (other == null || other is Object) && Same(this, other as Object);

		/// <summary>A null reference equals any destroyed object; two references are equal only when they are one object.</summary>
		static bool Same(Object a, Object b)
		{
			if (a is null)
				return b is null || !b.Alive;
			if (b is null)
				return !a.Alive;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) => Same(a, b);

		public static bool operator !=(Object a, Object b) => !Same(a, b);

		public static implicit operator bool(Object o) => o is object && o.Alive;

		#region Destroy, Instantiate, Find

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) => Destroy(obj, 0f);

		/// <summary>Destroys the object t seconds of game time from now (at the end of that frame).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj is object)
				Host.DestroyLater(obj, t);
		}

		/// <summary>A copy at the original's world pose, at the scene root.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			Transform t = Serializer.Root(original).transform;
			return (T)Serializer.Clone(original, null, t.position, t.rotation);
		}

		/// <summary>A copy under parent, keeping the original's local pose.</summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			Transform t = Serializer.Root(original).transform;
			return (T)Serializer.Clone(original, parent, t.localPosition, t.localRotation);
		}

		/// <summary>A copy at the scene root with that world pose.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Serializer.Clone(original, null, position, rotation);

		/// <summary>The first such component on a live scene object active in the hierarchy, or null.</summary>
		public static T FindObjectOfType<T>() where T : Object =>
			Host.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		#endregion
	}
}
