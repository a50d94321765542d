using System;

/// <summary>
/// Refresh modes a passive ability allows; Animal fills PassiveAbility.type and refreshTime from it.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class TargetRefreshAttribute : Attribute
{
	public RefreshMask refreshType;
	public float refreshMin;
	public float refreshMax;
	/// <summary>
	/// Period of Act for the timed mode, used when the ability's own refreshTime is 0.
	/// </summary>
	public float refreshTime;
	/// <summary>
	/// Mode picked first when set.
	/// </summary>
	public PassiveAbility.RefreshType preferredRefresh;
}
