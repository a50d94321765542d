// Stand-in for the Unity engine (its serializer): plain, written for this game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// What Unity's serializer does for the scripts: serialized fields are never left null, and
	/// Instantiate copies them with references into the copied hierarchy pointed at the copy.
	/// </summary>
	internal static class Serializer
	{
		const int Leaf = 1, Ref = 2, Arr = 3, Lst = 4, Cls = 5, Str = 6, Depth = 7;
		static readonly Dictionary<Type, (FieldInfo f, int kind)[]> cache = new Dictionary<Type, (FieldInfo, int)[]>();

		/// <summary>
		/// Serialized fields: public or [SerializeField] ones of the game's types (every field of the
		/// engine's own types), not static, readonly or [NonSerialized], of a type the serializer keeps.
		/// </summary>
		static (FieldInfo f, int kind)[] Fields(Type type)
		{
			if (cache.TryGetValue(type, out var found))
				return found;
			var list = new List<(FieldInfo, int)>();
			for (Type t = type; t != null && t != typeof(object) && !Core(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Kind(f.FieldType) is int k && k > 0
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Namespace?.StartsWith("UnityEngine") == true))
						list.Add((f, k));
			return cache[type] = list.ToArray();
		}

		static bool Core(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);

		/// <summary>How the serializer keeps a type: 0 not at all.</summary>
		static int Kind(Type t)
		{
			if (t == typeof(string))
				return Str;
			if (t.IsValueType)
				return Leaf;
			if (typeof(Object).IsAssignableFrom(t))
				return Ref;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Element(t.GetElementType()) ? Arr : 0;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Element(t.GetGenericArguments()[0]) ? Lst : 0;
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(t) ? Cls : 0;
		}

		static bool Element(Type t) => Kind(t) is int k && k != 0 && k != Arr && k != Lst;

		static object Make(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		/// <summary>Fills null serialized strings, arrays, lists and [Serializable] classes; returns o.</summary>
		internal static object Init(object o, int depth = 0)
		{
			foreach ((FieldInfo f, int k) in Fields(o.GetType()))
				if (f.GetValue(o) == null)
				{
					Type t = f.FieldType;
					if (k == Str)
						f.SetValue(o, "");
					else if (k == Arr)
						f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
					else if (k == Lst)
						f.SetValue(o, Activator.CreateInstance(t));
					else if (k == Cls && depth < Depth)
						f.SetValue(o, Init(Make(t), depth + 1));
				}
			return o;
		}

		#region Instantiate

		/// <summary>The GameObject an original stands for.</summary>
		internal static GameObject Root(Object original) => original as GameObject ?? ((Component)original).gameObject;

		/// <summary>
		/// Copies the original's GameObject hierarchy, places the copy under parent with that local
		/// pose, wakes it and returns the copy of the original.
		/// </summary>
		internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
		{
			GameObject source = Root(original);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Build(source, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
				{
					Copy(c, pair.Value, map, 0);
					Init(pair.Value);
				}
			copy.objName = source.objName + "(Clone)";
			Transform t = copy.transform;
			t.p = parent;
			parent?.children.Add(t);
			t.lp = position;
			t.lr = rotation;
			t.ls = source.transform.ls;
			Host.Refresh(copy);
			return map[original];
		}

		/// <summary>Bare copies of an object, its components and its children (local poses, flags).</summary>
		static GameObject Build(GameObject o, Dictionary<Object, Object> map)
		{
			var g = new GameObject(o.objName, o.transform is RectTransform, o.self) { tag = o.tag, layer = o.layer };
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.lp = o.transform.lp;
			g.transform.lr = o.transform.lr;
			g.transform.ls = o.transform.ls;
			foreach (Component c in o.components)
				if (!(c is Transform))
				{
					var n = (Component)Make(c.GetType());
					if (c is Behaviour b)
						((Behaviour)n).SetOn(b.enabled);
					g.Attach(n);
					map[c] = n;
				}
			foreach (Transform child in o.transform.children)
			{
				Transform ct = Build(child.gameObject, map).transform;
				ct.p = g.transform;
				g.transform.children.Add(ct);
			}
			return g;
		}

		static void Copy(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach ((FieldInfo f, int k) in Fields(from.GetType()))
				f.SetValue(to, Value(f.GetValue(from), f.FieldType, k, map, depth));
		}

		/// <summary>A copy of a serialized value: references into the copied hierarchy point at the copy.</summary>
		static object Value(object v, Type t, int k, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			if (k == Ref)
				return map.TryGetValue((Object)v, out Object mapped) ? mapped : v;
			if (k == Arr)
			{
				Type e = t.GetElementType();
				var a = (Array)v;
				Array r = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(Value(a.GetValue(i), e, Kind(e), map, depth), i);
				return r;
			}
			if (k == Lst)
			{
				Type e = t.GetGenericArguments()[0];
				var r = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v)
					r.Add(Value(x, e, Kind(e), map, depth));
				return r;
			}
			if (k == Cls)
			{
				if (depth >= Depth)
					return null;
				object r = Make(v.GetType());
				Copy(v, r, map, depth + 1);
				return r;
			}
			return v;
		}

		#endregion
	}
}
