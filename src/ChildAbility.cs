using UnityEngine;

/// <summary>
/// A young creature: growUpTime seconds after it starts, it grows up with its parent's other
/// children.
/// </summary>
public class ChildAbility : Ability
{
	public float growUpTime = 60f;
	public ParentAbility parent;

	private bool growing;
	private float growUpAt;

	public override void AbilityStart()
	{
		base.AbilityStart();
		growing = true;
		growUpAt = Time.time + growUpTime;
	}

	/// <summary>
	/// Starts a restored child at once, before its animal's own Start.
	/// </summary>
	public void ForceStart()
	{
		animal.StartAbilities();
	}

	void Update()
	{
		if (growing && Time.time >= growUpAt)
		{
			growing = false;
			// A child the parent does not keep (a restored one, or one already grown with a
			// sibling) grows nobody, so it cannot grow newborns early or drop them from the save.
			if (parent != null && parent.childs.Contains(this))
			{
				parent.GrowChilds();
				PlayerPrefs.SetInt("childsCount", parent.childs.Count);
			}
		}
	}
}
