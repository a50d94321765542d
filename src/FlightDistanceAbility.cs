/// <summary>
/// Flight distance of a long jump; it has no data of its own yet.
/// </summary>
public class FlightDistanceAbility : Ability
{
}
