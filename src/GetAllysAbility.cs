using System.Collections.Generic;

/// <summary>
/// The allies this creature has gathered.
/// </summary>
public class GetAllysAbility : Ability
{
	public List<AllyAbility> allies;
}
