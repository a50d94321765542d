// Stand-in for the Unity engine (UnityEngine.Component): plain, written for this game's scripts.
using System;

namespace UnityEngine
{
	/// <summary>A part of a GameObject; the lookups ask its GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;

		public string tag
		{
			get => go.tag;
			set => go.tag = value;
		}

		public T GetComponent<T>() => go.GetComponent<T>();

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T[] GetComponents<T>() => go.GetComponents<T>();

		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

		public Component GetComponentInChildren(Type type, bool includeInactive) => go.GetComponentInChildren(type, includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}
}
