/// <summary>
/// Attack given to spawned allies: baseAttack plus perLevelBonus per level.
/// </summary>
public class AllyAttackAbility : Ability
{
	public float baseAttack;
	public float perLevelBonus;
}
