// Stand-in for the Unity engine, its host side (UnityEngine.Host): the frame loop a player would run, plain, written for this game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Runs the game: frames, the objects' lives and messages, coroutines, deferred destroys.</summary>
	public static class Host
	{
		/// <summary>Bumped by Reset: objects of an older run are destroyed.</summary>
		internal static int run;
		/// <summary>Every live GameObject (assets too), oldest first.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> pending = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double fixedTime;
		static long fixedSteps;

		public static int ScreenWidth = 1920;
		public static string SceneName = "";
		/// <summary>Exceptions thrown by messages and coroutines: logged, not rethrown, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Live scene objects (not destroyed, not assets).</summary>
		internal static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.Alive && !g.IsAsset).ToArray();

		#region Host calls

		/// <summary>
		/// One frame of that real length: clocks, Start, fixed steps (FixedUpdate, the bodies and the contact pass,
		/// WaitForFixedUpdate coroutines), Update, coroutines, input, then due destroys.
		/// </summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.unscaledNow += seconds;
			Time.real += seconds;
			float delta = seconds * Time.timeScale;
			Time.deltaTime = delta;
			Time.now += delta;
			fixedTime += delta;
			Starts();
			while (Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime - 1e-5)
			{
				fixedTime -= Time.fixedDeltaTime;
				fixedSteps++;
				Time.deltaTime = Time.fixedDeltaTime;
				Starts();
				Each("FixedUpdate");
				Physics.Step();
				Resume(true);
			}
			Time.deltaTime = delta;
			Starts();
			Each("Update");
			Resume(false);
			Input.EndFrame();
			Destroys();
		}

		/// <summary>Frames of length frame until that much real time has passed.</summary>
		public static void Run(float seconds, float frame = 0.02f)
		{
			for (int n = (int)Math.Ceiling(seconds / frame - 1e-3); n > 0; n--)
				Frame(frame);
		}

		/// <summary>A new run: every object so far counts as destroyed (no messages); clocks, input, screen, scene, prefs and physics start over.</summary>
		public static void Reset()
		{
			run++;
			objects.Clear();
			coroutines.Clear();
			pending.Clear();
			Errors.Clear();
			fixedTime = 0;
			fixedSteps = 0;
			Time.Reset();
			Input.Reset();
			ScreenWidth = 1920;
			SceneName = "";
			PlayerPrefs.Forget();
			Physics.Reset();
		}

		/// <summary>Marks a hierarchy as a prefab asset: never awake or updated, not found; Instantiate makes live copies.</summary>
		public static void Asset(GameObject root)
		{
			root.asset = true;
			Refresh(root);
		}

		public static void SetMouse(Vector3 position, bool leftButtonHeld) => Input.Set(position, leftButtonHeld);

		#endregion

		#region Lives and messages

		/// <summary>Brings the behaviours of an object and its descendants in line with their activity.</summary>
		internal static void Refresh(GameObject root)
		{
			foreach (GameObject g in root.Tree(true).ToArray())
				Sync(g);
		}

		/// <summary>
		/// Awake (once) and OnEnable for behaviours that are now running, OnDisable for those that
		/// stopped; an inactive object's coroutines stop.
		/// </summary>
		internal static void Sync(GameObject g)
		{
			foreach (Behaviour b in g.GetComponents<Behaviour>())
			{
				if (!b.Alive)
					continue;
				if (g.activeInHierarchy && !b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
				if (g.activeInHierarchy && b.enabled && b.Alive)
				{
					if (!b.live)
					{
						b.live = true;
						Call(b, "OnEnable");
					}
				}
				else if (b.live)
				{
					b.live = false;
					Call(b, "OnDisable");
				}
				if (!g.activeInHierarchy && b is MonoBehaviour m)
					StopAll(m);
			}
		}

		/// <summary>Calls a message declared by the behaviour's class (most-derived declaration, any visibility); errors are logged.</summary>
		internal static void Call(Behaviour b, string message, object arg = null)
		{
			if (!(b is MonoBehaviour))
				return;
			MethodInfo m = Find(b.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
			}
			catch (Exception e)
			{
				Fail(e);
			}
		}

		/// <summary>The first class from the runtime type up that declares the message; one taking an argument wins over none.</summary>
		static MethodInfo Find(Type type, string message)
		{
			if (methods.TryGetValue((type, message), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == message && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 1))
						found = m;
			return methods[(type, message)] = found;
		}

		static void Fail(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		/// <summary>Running behaviours, oldest object first.</summary>
		static List<Behaviour> Running() => objects.SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToList();

		static void Starts()
		{
			foreach (Behaviour b in Running())
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Each(string message)
		{
			foreach (Behaviour b in Running())
				if (b.live && b.started)
					Call(b, message);
		}

		#endregion

		#region Coroutines

		/// <summary>Runs a coroutine until it waits or ends; a yielded IEnumerator runs nested at once.</summary>
		internal static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator routine = co.routines.Peek();
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					Fail(e);
					Stop(co);
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.routines.Pop();
					if (co.routines.Count == 0)
						Stop(co);
				}
				else if (routine.Current is IEnumerator nested)
					co.routines.Push(nested);
				else
				{
					co.wait = routine.Current;
					co.frame = Time.frameCount;
					co.fixedStep = fixedSteps;
					co.until = Time.now + (co.wait is WaitForSeconds w ? w.seconds : 0f);
					return;
				}
			}
		}

		/// <summary>Resumes WaitForFixedUpdate coroutines (fixed) or the others whose wait is over.</summary>
		static void Resume(bool fixedStep)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.wait is WaitForFixedUpdate != fixedStep)
					continue;
				if (fixedStep ? co.fixedStep < fixedSteps : co.frame < Time.frameCount && Time.now + 1e-5 >= co.until)
					Step(co);
			}
		}

		internal static void Stop(Coroutine co)
		{
			if (co == null)
				return;
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, owner))
					Stop(co);
		}

		#endregion

		#region Destroy

		internal static void DestroyLater(Object obj, float t) => pending.Add((obj, Time.now + t));

		/// <summary>Destroys what is due, including what those destroys ask for.</summary>
		static void Destroys()
		{
			for (var due = Due(); due.Count > 0; due = Due())
				foreach (Object o in due)
					Kill(o);
		}

		static List<Object> Due()
		{
			var due = pending.Where(p => p.due <= Time.now + 1e-5).Select(p => p.obj).ToList();
			pending.RemoveAll(p => p.due <= Time.now + 1e-5);
			return due;
		}

		/// <summary>
		/// A GameObject with its children: OnDisable on running behaviours, then OnDestroy on woken
		/// ones, then destroyed and detached; a component alone the same way.
		/// </summary>
		static void Kill(Object o)
		{
			if (!o.Alive)
				return;
			List<GameObject> tree = o is GameObject root ? root.Tree(true).ToList() : new List<GameObject>();
			List<Component> parts = o is Component part ? new List<Component> { part } : tree.SelectMany(g => g.components).ToList();
			foreach (Behaviour b in parts.OfType<Behaviour>())
				if (b.live)
				{
					b.live = false;
					Call(b, "OnDisable");
				}
			foreach (Behaviour b in parts.OfType<Behaviour>())
				if (b.awoken)
					Call(b, "OnDestroy");
			o.destroyed = true;
			foreach (Component c in parts)
			{
				c.destroyed = true;
				if (c is MonoBehaviour m)
					StopAll(m);
			}
			if (o is Component alone)
				alone.go.components.Remove(alone);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				objects.Remove(g);
			}
			if (o is GameObject go)
			{
				go.transform.p?.children.Remove(go.transform);
				go.transform.p = null;
			}
		}

		#endregion
	}
}
