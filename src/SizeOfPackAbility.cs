using UnityEngine;

/// <summary>
/// How many allies the pack holds and may hold.
/// </summary>
public class SizeOfPackAbility : Ability
{
	public int spawned;
	[SerializeField]
	private int maxAllies;

	public int MaxAllies
	{
		get { return maxAllies; }
	}
}
