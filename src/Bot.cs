/// <summary>
/// An animal the game steers; it joins BotManager's list when it wakes.
/// </summary>
public class Bot : Animal
{
	public enum BotType
	{
		Default
	}

	protected override void Awake()
	{
		base.Awake();
		if (BotManager.Instance != null)
		{
			BotManager.Instance.bots.Add(this);
		}
	}
}
