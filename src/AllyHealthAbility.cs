/// <summary>
/// Health given to spawned allies: baseHealth plus perLevelBonus per level.
/// </summary>
public class AllyHealthAbility : Ability
{
	public float baseHealth;
	public float perLevelBonus;
}
