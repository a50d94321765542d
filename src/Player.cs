using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The animal the player steers.
/// </summary>
public class Player : Animal
{
	public static Player Instance { get; private set; }

	/// <summary>
	/// The "Horizontal" and "Vertical" virtual axes, each -1..1.
	/// </summary>
	public Vector2 Joystick
	{
		get { return new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical")); }
	}

	protected override void Awake()
	{
		// Set first: abilities compare their animal with Instance while they wake.
		Instance = this;
		base.Awake();
	}
}
