using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One life stage: scale, abilities to switch off and on, stats multiplier and an optional material.
/// </summary>
public class Age : ScriptableObject
{
	public float Scale = 1f;
	/// <summary>
	/// Full type names, resolved with Type.GetType.
	/// </summary>
	public List<string> AbilitiesTypesToDeactivate;
	public List<string> AbilitiesTypesToActivate;
	public float StatsMultiplier = 1f;
	public Material UniqueMaterial;
}
