/// <summary>
/// Venom stored for the poison attack; special food refills it.
/// </summary>
public class Venom : StatAbility
{
}
