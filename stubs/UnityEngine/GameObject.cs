// Stand-in for the Unity engine (UnityEngine.GameObject): plain, written for this game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An object of the scene: a transform, components, and an active flag.</summary>
	public sealed class GameObject : Object
	{
		/// <summary>Its components, the transform first.</summary>
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool asset;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>A new active object at the scene root; RectTransform in the list makes its transform one.</summary>
		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
		{
			foreach (Type type in components)
				if (!typeof(Transform).IsAssignableFrom(type))
					AddComponent(type);
		}

		/// <summary>A bare object: no messages yet (Instantiate builds its copies with this).</summary>
		internal GameObject(string name, bool rect, bool active)
		{
			objName = name;
			self = active;
			Attach(transform = rect ? new RectTransform() : new Transform());
			Host.objects.Add(this);
		}

		#region Activity

		public bool activeSelf => self;

		public bool activeInHierarchy => Chain && !IsAsset;

		/// <summary>Active itself and all its parents (an asset's own activity).</summary>
		internal bool Chain => self && (transform.p is null || transform.p.gameObject.Chain);

		/// <summary>Part of a prefab asset (Host.Asset).</summary>
		internal bool IsAsset => asset || transform.p is object && transform.p.gameObject.IsAsset;

		/// <summary>Sends OnEnable/OnDisable (and Awake the first time) down the hierarchy as its activity changes.</summary>
		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			Host.Refresh(this);
		}

		#endregion

		#region Components

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds a component; it wakes at once when the object is active in the hierarchy.</summary>
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Serializer.Init(c);
			Host.Sync(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => InChildren(includeInactive).OfType<T>().FirstOrDefault();

		public Component GetComponentInChildren(Type type, bool includeInactive) => InChildren(includeInactive).FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(includeInactive).OfType<T>().ToArray();

		/// <summary>Searches this object, then its parents (active ones only).</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t is object; t = t.p)
				if (t.gameObject.Chain && t.gameObject.GetComponent<T>() is T found)
					return found;
			return default;
		}

		/// <summary>Components of this object and its descendants, parents first; inactive ones skipped unless all.</summary>
		IEnumerable<Component> InChildren(bool all) => Tree(all).SelectMany(g => g.components);

		/// <summary>This object and its descendants, parents first; inactive branches skipped unless all.</summary>
		internal IEnumerable<GameObject> Tree(bool all)
		{
			if (!all && !Chain)
				yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree(all))
					yield return g;
		}

		#endregion

		/// <summary>Calls a message (taking arg, or nothing) on the enabled behaviours of this active object.</summary>
		internal void Send(string message, object arg)
		{
			foreach (Behaviour b in GetComponents<Behaviour>())
				if (b.live)
					Host.Call(b, message, arg);
		}
	}
}
