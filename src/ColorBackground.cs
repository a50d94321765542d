using UnityEngine;

/// <summary>
/// Colours a field's background in the inspector by what the field is for.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class ColorBackground : PropertyAttribute
{
	public enum ColorType
	{
		DebugOnly,
		GUI,
		ModelDependent
	}

	public ColorBackground(ColorType type)
	{
	}
}
