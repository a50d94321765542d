// Stand-in for the audience SDK's component (OneAudienceUnity): keeps the calls it gets; sends nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The SDK's component, keeping what it was told.</summary>
public class OneAudienceUnity : MonoBehaviour
{
	/// <summary>The key of each init call, oldest first.</summary>
	public List<string> appKeys = new List<string>();
	public bool optedOut;
	public string emailAddress;

	public void init(string appKey) => appKeys.Add(appKey);
	public void optout() => optedOut = true;
	public void setEmailAddress(string email) => emailAddress = email;
}
