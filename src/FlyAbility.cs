/// <summary>
/// Flight: while it is active, contacts break things (BreakAbility).
/// </summary>
public class FlyAbility : Ability
{
}
