/// <summary>
/// The charge for spawning allies: it fills toward maxValue at Regeneration per second.
/// </summary>
public class SpawnAllies : StatAbility
{
	public override void Act()
	{
		base.Act();
		Regen(Regeneration * refreshTime);
	}
}
