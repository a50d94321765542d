/// <summary>
/// Launch angle of a long jump, in degrees up from forward.
/// </summary>
public class FlightVectorAbility : Ability
{
	public float currentVector;
}
