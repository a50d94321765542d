using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the scene's bots and the points cars drive between.
/// </summary>
public class BotManager : MonoBehaviour
{
	public List<Bot> bots = new List<Bot>();
	/// <summary>
	/// Waypoints cars pick their targets from.
	/// </summary>
	public Transform[] carPoints;

	private static BotManager instance;

	public static BotManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<BotManager>();
			return instance;
		}
	}

	/// <summary>
	/// Drops a bot from the list, e.g. when it becomes an ally.
	/// </summary>
	public void RemoveBot(Bot bot)
	{
		bots.Remove(bot);
	}
}
