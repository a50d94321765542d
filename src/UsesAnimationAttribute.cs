using System;

/// <summary>
/// Animator parameter and state an ability drives.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class UsesAnimationAttribute : Attribute
{
	public enum MoveType
	{
		All
	}

	/// <summary>
	/// Animator tag the ability's states carry.
	/// </summary>
	public string tag;

	public UsesAnimationAttribute(string parameter, string state = "", MoveType moveType = MoveType.All)
	{
	}
}
