using System.Linq;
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
		Bot prefab = GamePrefabs.Prefabs.allies.Where(b => b.GetComponentInChildren<ChildAbility>() != null).ToArray().RandomItem();
		Bot bot = Instantiate(prefab, animal.animalTransform.position.RandomizeXZ(1f) + Vector3.up * 0.1f, Quaternion.identity);
		ChildAbility child = bot.GetAbility<ChildAbility>();
		ParentAbility parent = GetAbility<ParentAbility>();
		child.parent = parent;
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
