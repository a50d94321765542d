using System.Collections.Generic;

/// <summary>
/// Switches the creature from one move ability to the next; only the current one is on.
/// </summary>
public class ChangeMoveTypeAbility : ActiveAbility
{
	public System.Action<BaseMoveAbility> MoveTypeChanged;

	private List<BaseMoveAbility> moves;
	private int current;

	public override void AbilityStart()
	{
		base.AbilityStart();
		moves = GetAbilities<BaseMoveAbility>();
		// The first move ability is current, as Endurance assumes until told otherwise.
		for (int i = 1; i < moves.Count; i++)
		{
			moves[i].AddDeactivator(this);
		}
		AddActivator(this);
	}

	public override void Act()
	{
		base.Act();
		if (moves.Count == 0)
		{
			return;
		}
		current = (current + 1) % moves.Count;
		// The others are held off first, so two move abilities never run together.
		for (int i = 0; i < moves.Count; i++)
		{
			if (i != current)
			{
				moves[i].AddDeactivator(this);
			}
		}
		// Ground moves fall again; a wall move turns gravity off itself when it comes on.
		animal.useGravity = true;
		moves[current].RemoveDeactivator(this);
		if (MoveTypeChanged != null)
		{
			MoveTypeChanged(moves[current]);
		}
	}
}
