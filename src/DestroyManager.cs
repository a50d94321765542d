using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys objects now or after a delay that can be restarted or cancelled.
/// </summary>
public static class DestroyManager
{
	private static Runner runner;

	/// <summary>
	/// Destroys go now when delay is 0 or less, else after delay seconds (unscaled ones when
	/// unscaledTime is set).
	/// </summary>
	public static void Destroy(GameObject go, float delay, bool unscaledTime)
	{
		if (delay <= 0f)
		{
			Object.Destroy(go);
			return;
		}
		Cancel(go);
		if (runner == null)
		{
			runner = new GameObject("DestroyManager").AddComponent<Runner>();
		}
		runner.timers.Add(new Timer { target = go, delay = delay, unscaled = unscaledTime, start = Now(unscaledTime) });
	}

	/// <summary>
	/// Restarts the timer of go, if it has one.
	/// </summary>
	public static void RefreshTimer(GameObject go)
	{
		Timer timer = Find(go);
		if (timer != null)
		{
			timer.start = Now(timer.unscaled);
		}
	}

	/// <summary>
	/// Drops the timer of go, so it is not destroyed.
	/// </summary>
	public static void Cancel(GameObject go)
	{
		Timer timer = Find(go);
		if (timer != null)
		{
			runner.timers.Remove(timer);
		}
	}

	private static Timer Find(GameObject go)
	{
		return runner == null ? null : runner.timers.Find(t => t.target == go);
	}

	private static float Now(bool unscaled)
	{
		return unscaled ? Time.unscaledTime : Time.time;
	}

	private class Timer
	{
		public GameObject target;
		public float delay;
		public bool unscaled;
		public float start;
	}

	/// <summary>
	/// Hidden object that runs the timers.
	/// </summary>
	private class Runner : MonoBehaviour
	{
		public List<Timer> timers = new List<Timer>();

		private void Update()
		{
			for (int i = timers.Count - 1; i >= 0; i--)
			{
				Timer timer = timers[i];
				if (timer.target == null)
				{
					timers.RemoveAt(i);
				}
				else if (Now(timer.unscaled) - timer.start >= timer.delay)
				{
					timers.RemoveAt(i);
					Object.Destroy(timer.target);
				}
			}
		}
	}
}
