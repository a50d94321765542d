using UnityEngine;

public class OneAudienceStart : MonoBehaviour
{
    private string appKey = string.Empty;

    private static OneAudienceUnity oa_Instance;
    private static OneAudienceUnity Instance {
        get {
            if (oa_Instance == null) {
                oa_Instance = FindObjectOfType<OneAudienceUnity> ();
                if (oa_Instance == null) {
                    var go = new GameObject ("OneAudience");
                    oa_Instance = go.AddComponent<OneAudienceUnity> ();
                }
            }
            return oa_Instance;
        }
    }

	void Awake ()
	{
        appKey = FyberPlugin.Settings.GetKey("CiZwLJlPd39261781OITf0241vHJoGuCSmov");

		if(string.IsNullOrEmpty(appKey)) return;

        // Subscribe to the StartAgeDependentPlugins event.
        FyberPluginEvents.RemoveEventListener("StartAgeDependentPlugins", StartPlugin);
		FyberPluginEvents.AddEventListener("StartAgeDependentPlugins", StartPlugin);
        oa_Instance = GetComponent<OneAudienceUnity> ();
	}

	public static void OptOut()
	{
		try{
			Instance.optout();
		}catch{}
	}

	public static void SetEmailAddress (string userEmail)
	{
		try{
			Instance.setEmailAddress(userEmail);
		}catch{}	
	}

	private void StartPlugin()
	{
        if(string.IsNullOrEmpty(appKey)) return;

		#if (UNITY_IOS || UNITY_ANDROID) && !UNITY_EDITOR
		
		try{Instance.init(appKey);}catch{}
		#endif
	}

}
