/// <summary>
/// Wakefulness: it falls over time, and at 0 the animal falls asleep where it stands. Sleeping
/// refills it.
/// </summary>
public class Sleepinness : StatAbility
{
	/// <summary>
	/// Lost per second.
	/// </summary>
	public float tireRate = 0.5f;

	private SleepAbility sleepAbility;
	private bool forcedSleep;

	public override void AbilityStart()
	{
		base.AbilityStart();
		sleepAbility = GetAbility<SleepAbility>();
	}

	public override void Act()
	{
		base.Act();
		Value -= tireRate * refreshTime;
		// Forced sleep starts once at 0 and again only after the value has risen.
		if (Value > 0f)
		{
			forcedSleep = false;
		}
		else if (!forcedSleep && sleepAbility != null)
		{
			forcedSleep = true;
			sleepAbility.ForcedSleep();
		}
	}
}
