// Stand-in for the Unity engine (UnityEngine.Animator): plain, written for this game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps the animation parameters it is given; it animates nothing.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		/// <summary>A trigger is kept as set; no state machine consumes it here.</summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object value) && value is float f ? f : 0;
	}
}
