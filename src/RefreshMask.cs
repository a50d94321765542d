/// <summary>
/// Allowed refresh modes; bits match PassiveAbility.RefreshType.
/// </summary>
[System.Flags]
public enum RefreshMask
{
	Update = 2,
	FixedUpdate = 4,
	Timer = 8,
	Updates = Update | FixedUpdate,
	UpdateOrTimer = Update | FixedUpdate | Timer
}
