// Stand-in for the Unity engine (UnityEngine.Debug): plain, written for this game's scripts.
using System;

namespace UnityEngine
{
	/// <summary>The console: every message goes to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);

		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

		public static void LogError(object message, Object context) => LogError(message);

		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}
}
