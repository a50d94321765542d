using UnityEngine;

/// <summary>
/// Marks a place to sleep (SleepAbility).
/// </summary>
public class Home : MonoBehaviour
{
}
