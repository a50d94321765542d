/// <summary>
/// A creature that leaves others alone; chasing or following an ally switches it off.
/// </summary>
public class PeacefulAbility : Ability
{
}
