using System;

/// <summary>
/// Names the abilities an ability needs on the same animal.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RequiredAbilityAttribute : Attribute
{
	public RequiredAbilityAttribute(params Type[] abilities)
	{
	}
}
