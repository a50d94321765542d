// Stand-in for the Tutela SDK (Tutela.TutelaSDK): keeps the keys it is started with; measures and sends nothing.
using System.Collections.Generic;

namespace Tutela
{
	/// <summary>The SDK's entry point.</summary>
	public static class TutelaSDK
	{
		/// <summary>The key of each InitializeWithAPIKey call, oldest first.</summary>
		public static readonly List<string> APIKeys = new List<string>();

		public static void InitializeWithAPIKey(string apiKey) => APIKeys.Add(apiKey);
	}
}
