// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForFixedUpdate): plain, written for this game's scripts.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the values a coroutine yields to wait for something.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine: its routines (nested ones on top) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal long fixedStep;
		internal double until;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine);
		}
	}

	/// <summary>Waits that many seconds of scaled game time (Time.time).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Waits for the next fixed step, after FixedUpdate and the contact pass.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
