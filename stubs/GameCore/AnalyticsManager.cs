// Stand-in for the studio's shared package (GameCore.AnalyticsManager): keeps the events it is asked to log; sends none.
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
	/// <summary>The analytics wrapper of the scene.</summary>
	public class AnalyticsManager : MonoBehaviour
	{
		public static AnalyticsManager Instance { get; private set; }

		/// <summary>Every event asked for, in order.</summary>
		public List<(string eventName, string value)> events = new List<(string eventName, string value)>();

		void Awake()
		{
			Instance = this;
		}

		public void pSetEventKeyVal(string eventName, string value) => events.Add((eventName, value));
	}
}
