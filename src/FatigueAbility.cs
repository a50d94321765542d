/// <summary>
/// Endurance a long jump spends per second of flight.
/// </summary>
public class FatigueAbility : Ability
{
	public float currentFatigue;
}
