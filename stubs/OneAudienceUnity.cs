// Stand-in for the audience SDK's component (OneAudienceUnity): keeps the calls it gets; sends nothing.
using UnityEngine;

/// <summary>The SDK's component, keeping what it was told.</summary>
public class OneAudienceUnity : MonoBehaviour
{
	/// <summary>The key of the last init call, "" before any.</summary>
	public string appKey;
	public bool optedOut;
	public string emailAddress;

	public void init(string appKey) => this.appKey = appKey;
	public void optout() => optedOut = true;
	public void setEmailAddress(string email) => emailAddress = email;
}
