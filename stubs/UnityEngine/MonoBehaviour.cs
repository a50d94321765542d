// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): plain, written for this game's scripts.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of the game's scripts: messages by name (see Host) and coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield at once; on an inactive object it logs an error and returns null.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine) => Host.Stop(routine);

		public void StopAllCoroutines() => Host.StopAll(this);
	}
}
