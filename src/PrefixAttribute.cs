using System;

/// <summary>
/// Inspector label and tooltip of an ability or a settings field.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class PrefixAttribute : Attribute
{
	/// <summary>
	/// How the label is shown.
	/// </summary>
	public enum PrefixType
	{
		Show
	}

	/// <param name="name">Label, in the team's language.</param>
	/// <param name="description">Tooltip or English name; may be null.</param>
	public PrefixAttribute(string name, string description = null, PrefixType type = PrefixType.Show)
	{
	}
}
