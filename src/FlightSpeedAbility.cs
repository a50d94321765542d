/// <summary>
/// Launch speed of a long jump.
/// </summary>
public class FlightSpeedAbility : Ability
{
	public float currentSpeed;
}
