// Stand-in for the Standard Assets cross-platform input (UnityStandardAssets.CrossPlatformInput): a registry of virtual axes.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>Named virtual axes that on-screen controls set and the game reads.</summary>
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

		/// <summary>Adds an axis; a taken name is an error and the old axis stays.</summary>
		public static void RegisterVirtualAxis(VirtualAxis axis)
		{
			if (axes.ContainsKey(axis.name))
				Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
			else
				axes.Add(axis.name, axis);
		}

		public static void UnRegisterVirtualAxis(string name) => axes.Remove(name);

		public static bool AxisExists(string name) => axes.ContainsKey(name);

		/// <summary>Sets a registered axis; an unknown name is an error.</summary>
		public static void SetAxis(string name, float value)
		{
			if (axes.TryGetValue(name, out VirtualAxis axis))
				axis.Update(value);
			else
				Debug.LogError("There is no virtual axis named " + name + " registered.");
		}

		/// <summary>The axis's value; an unknown axis reads 0.</summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out VirtualAxis axis) ? axis.GetValue : 0;

		/// <summary>One named axis and its current value.</summary>
		public class VirtualAxis
		{
			float value;

			public string name { get; private set; }
			public bool matchWithInputManager { get; private set; }
			public float GetValue => value;

			public VirtualAxis(string name, bool matchWithInputManager)
			{
				this.name = name;
				this.matchWithInputManager = matchWithInputManager;
			}

			public void Update(float value) => this.value = value;

			/// <summary>Unregisters this axis, if it is the one registered under its name.</summary>
			public void Remove()
			{
				if (axes.TryGetValue(name, out VirtualAxis axis) && axis == this)
					axes.Remove(name);
			}
		}
	}
}
