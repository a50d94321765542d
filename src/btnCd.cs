using UnityEngine;

/// <summary>
/// Cooldown shown on an ability's button.
/// </summary>
public class btnCd : MonoBehaviour
{
	/// <summary>
	/// Scales the cooldown; 1 keeps it as it is.
	/// </summary>
	public float CD_multiplier = 1f;
}
