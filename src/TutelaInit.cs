using UnityEngine;


public class TutelaInit: MonoBehaviour
{
	private string apiKey = string.Empty;

	void Awake()
	{
        string k = FyberPlugin.Settings.GetKey("BWqJswiu3146GHDH8287j2700gB");
		if(!string.IsNullOrEmpty(k)) apiKey = k;

		if(string.IsNullOrEmpty(apiKey)) return;

        // Subscribe to the StartAgeDependentPlugins event.
        FyberPluginEvents.RemoveEventListener("StartAgeDependentPlugins", StartPlugin);
        FyberPluginEvents.AddEventListener("StartAgeDependentPlugins", StartPlugin);
	}

	static bool isInited;
	private void StartPlugin()
	{
		if(isInited) return;
		isInited = true;
		#if (UNITY_IOS || UNITY_ANDROID) && !UNITY_EDITOR
		Tutela.TutelaSDK.InitializeWithAPIKey (apiKey);
		#endif
	}
}
