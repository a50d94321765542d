// Stand-in for the publisher's plugin (FyberPlugin.Settings, FyberPluginEvents): keys from a local file, events by name.
using System;
using System.Collections.Generic;
using System.IO;

namespace FyberPlugin
{
	/// <summary>The plugin's settings.</summary>
	public static class Settings
	{
		/// <summary>
		/// The key configured for an opaque id: a line "id=key" in PLUGIN_KEYS_FILE (else "plugin.keys"
		/// in the working folder), read at each call; "" when there is none.
		/// </summary>
		public static string GetKey(string id)
		{
			string path = Environment.GetEnvironmentVariable("PLUGIN_KEYS_FILE");
			if (string.IsNullOrEmpty(path))
				path = "plugin.keys";
			if (!File.Exists(path))
				return "";
			foreach (string line in File.ReadLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0 && line.Substring(0, eq).Trim() == id)
					return line.Substring(eq + 1).Trim();
			}
			return "";
		}
	}
}

/// <summary>The plugin's events, kept by name.</summary>
public static class FyberPluginEvents
{
	static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

	public static void AddEventListener(string eventName, Action handler)
	{
		listeners.TryGetValue(eventName, out Action current);
		listeners[eventName] = current + handler;
	}

	public static void RemoveEventListener(string eventName, Action handler)
	{
		if (listeners.TryGetValue(eventName, out Action current))
			listeners[eventName] = current - handler;
	}

	/// <summary>Host side: the plugin raises an event (e.g. once its own age check passes).</summary>
	public static void Raise(string eventName)
	{
		if (listeners.TryGetValue(eventName, out Action current))
			current?.Invoke();
	}
}
