using UnityEngine;

/// <summary>
/// Mission progress kept in PlayerPrefs under "Mission_" + task.
/// </summary>
public static class Mission
{
	public static void Progress(TaskType task, int amount)
	{
		string key = "Mission_" + task;
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
	}
}
