using UnityEngine;

/// <summary>
/// Bears a child next to the creature; the ability stays off while the child lives.
/// </summary>
public class MakeChildAbility : ActiveAbility
{
	public System.Action<ChildAbility> ChildBorn;

	public override void AbilityStart()
	{
		base.AbilityStart();
		AddActivator(this);
	}

	public override void Act()
	{
		base.Act();
		ParentAbility parent = GetAbility<ParentAbility>();
		ChildAbility child = parent.SpawnChild();
		// ParentAbility removes this when the child dies.
		AddDeactivator(child);
		if (ChildBorn != null)
		{
			ChildBorn(child);
		}
		// Read by ParentAbility.LoadChilds after a restart.
		PlayerPrefs.SetInt("childsCount", parent.childs.Count);
	}
}
