// Stand-in for the publisher's ads layer (AdInitializer): keeps the ads it is asked to show; shows none.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The ads layer, created at first use.</summary>
public class AdInitializer
{
	static AdInitializer instance;

	public static AdInitializer Instance => instance ??= new AdInitializer();

	/// <summary>Every ad event asked for, in order.</summary>
	public readonly List<string> shown = new List<string>();

	/// <summary>Interval ads are held until this realtimeSinceStartup.</summary>
	public float intervalAdsHeldUntil;

	public void Show(string eventName) => shown.Add(eventName);

	public void HoldIntervalAdsForSeconds(int seconds) => intervalAdsHeldUntil = Time.realtimeSinceStartup + seconds;
}
