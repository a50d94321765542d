using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The animal's path target. There is no path-finding package here: a path is the straight line
/// from the animal (point 0) to its target (point 1).
/// </summary>
public class PathFindAbility : Ability
{
	/// <summary>
	/// Ground distance at which the target counts as reached.
	/// </summary>
	private const float StoppingDistance = 0.5f;

	public Transform target;
	/// <summary>
	/// Set by trigger checkers while the target is in reach.
	/// </summary>
	public bool targetReached;
	/// <summary>
	/// Makes the bot turn to face the target once it is reached.
	/// </summary>
	public bool needToLookAtTarget;
	/// <summary>
	/// Graphs a path may use. Kept: the straight path uses none.
	/// </summary>
	public int graphMask;

	private HashSet<string> availableTags = new HashSet<string>();

	/// <summary>
	/// Reached by the flag, or by standing within the stopping distance.
	/// </summary>
	public bool TargetReached
	{
		get { return targetReached || target != null && (target.position - animal.animalTransform.position).XZ().magnitude <= StoppingDistance; }
	}

	/// <summary>
	/// The point walked to: 1, the target, while there is one.
	/// </summary>
	public int CurrentWaypointIndex
	{
		get { return target != null ? 1 : 0; }
	}

	/// <summary>
	/// The start and the target: 2 while there is a target.
	/// </summary>
	public int PathPointsCount
	{
		get { return target != null ? 2 : 0; }
	}

	/// <summary>
	/// The last caller wins; a new target is not reached yet.
	/// </summary>
	public void SetTarget(Object source, Transform target)
	{
		if (this.target != target)
		{
			this.target = target;
			targetReached = false;
		}
	}

	/// <summary>
	/// Opens or closes tagged areas ("home", "water"). Kept: the straight path crosses them all.
	/// </summary>
	public void SetTagAvailability(string tag, bool available)
	{
		if (available)
		{
			availableTags.Add(tag);
		}
		else
		{
			availableTags.Remove(tag);
		}
	}
}
