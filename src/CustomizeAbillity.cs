/// <summary>
/// A look with totalObjects variants, of which the selected one is applied.
/// </summary>
public abstract class CustomizeAbillity : Ability
{
	public int totalObjects;
	public int selected;

	/// <summary>
	/// Applies the selected variant.
	/// </summary>
	protected virtual void Set()
	{
	}

	/// <summary>
	/// Applies the selected variant, unless something holds this look off.
	/// </summary>
	public void SetCustom()
	{
		// A stage material of AgeAbility holds the other looks off; it calls this again on release.
		if (deactivators.Count == 0)
		{
			Set();
		}
	}

	/// <summary>
	/// Selects a variant and applies it.
	/// </summary>
	public void SetCustom(int index)
	{
		selected = index;
		SetCustom();
	}
}
