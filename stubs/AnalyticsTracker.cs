// Stand-in for the publisher's analytics layer (AnalyticsTracker): keeps the events it is asked to log; sends none.
using System.Collections.Generic;

/// <summary>The analytics layer, created at first use.</summary>
public class AnalyticsTracker
{
	static AnalyticsTracker instance;

	public static AnalyticsTracker Instance => instance ??= new AnalyticsTracker();

	/// <summary>Every event asked for, in order.</summary>
	public readonly List<(string eventName, string value)> events = new List<(string eventName, string value)>();

	public void pSetEventKeyVal(string eventName, string value) => events.Add((eventName, value));
}
