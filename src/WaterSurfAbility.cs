/*
 * Makes an animal float and bob on water. Each refresh it raycasts down through layerMask. When a
 * hit on the Water layer is high enough to reach the animal, the ability eases the animal's
 * rotation and moves it to the water height plus a sine offset. Entering and leaving surf mode
 * goes through Activate and Deactivate, guarded by activated. Surf mode turns off MoveAbility's
 * rotateToGround, applies speedMultiplier, deactivates abilitiesToDeactivate and disables gravity,
 * and leaving it undoes each of these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.Updates, preferredRefresh = PassiveAbility.RefreshType.FixedUpdate)]
[Prefix ("Перемещение по воде", null, PrefixAttribute.PrefixType.Show)]
[RequiredAbility (typeof (MoveAbility))]
public class WaterSurfAbility : PassiveAbility
{
	public float speedMultiplier = 0.3f;
	public LayerMask layerMask;
	public float sinSpeed = 1f;
	public float amplitude = 0.15f;
	public Ability[] abilitiesToDeactivate;

	private int waterLayer;
	private float time;
	private MoveAbility move;
	private bool rotateToGround;

	private bool activated;
	private float lastSinValue;

	public override void AbilityStart()
	{
		base.AbilityStart();
		// NameToLayer gives -1 if no Water layer exists, and then no hit matches.
		waterLayer = LayerMask.NameToLayer("Water");
		var pathfind = GetAbility<PathFindAbility>();
		if (pathfind != null)
		{
			pathfind.SetTagAvailability("water", true);
		}
		move = GetAbility<MoveAbility>();
		if (move != null)
		{
			// The original setting is saved so Deactivate can restore it.
			rotateToGround = move.rotateToGround;
		}
		else
		{
			AddDeactivator (this);
		}
	}

	public override void Act()
	{
		base.Act();
		float absAmplitude = amplitude;
		var localScale = animal.animalTransform.localScale;
		absAmplitude *= localScale.y;
		// The ray starts 10 units above the animal and ends twice the amplitude below it.
		// Colliding with triggers lets trigger water volumes count.
		var hits = new List<RaycastHit>(Physics.RaycastAll(transform.position + Vector3.up * 10f, Vector3.down, 10f + (absAmplitude) * 2f, layerMask, QueryTriggerInteraction.Collide));

		if (hits.Exists(o => o.collider.gameObject.layer == waterLayer))
		{
			// Find takes the first match in list order, which RaycastAll does not guarantee to be
			// the nearest.
			RaycastHit hit = hits.Find(o => o.collider.gameObject.layer == waterLayer);
			var waterPoint = hit.point;
			if (waterPoint.y + absAmplitude >= transform.position.y)
			{

				Activate();
				Vector3 eulerAngles = animal.animalTransform.eulerAngles;
				// Euler x comes back in 0–360, so 350 becomes -10 and the lerp toward level turns
				// the short way.
				if (eulerAngles.x > 180f)
					eulerAngles.x -= 360f;
				animal.animalTransform.rotation = Quaternion.Euler(Vector3.Lerp(eulerAngles, 
					animal.animalTransform.eulerAngles.YZ(), refreshTime));
				if(animal.cc != null)
				{
					// Moving by the gap lands the animal on the water height plus sin × amplitude.
					// With an amplitude of 0.3 it bobs between ±0.3.
					animal.cc.Move((hit.point.y - transform.position.y + (absAmplitude) * Mathf.Sin(Time.time * sinSpeed)) * Vector3.up); 
				}
				else
				{
					animal.animalTransform.Translate((hit.point.y - transform.position.y + (absAmplitude) * Mathf.Sin(Time.time * sinSpeed)) * Vector3.up);
				}
			}
			else
			{
				Deactivate();
			}
		}
		else
		{
			Deactivate();
		}
	}

	private void Activate()
	{
		if (activated == false)
		{
			move.rotateToGround = false;
			move.AddMultiplier (this, speedMultiplier);
			foreach (var ability in abilitiesToDeactivate)
			{
				if(animal.abilities.Contains(ability))
					ability.AddDeactivator (this);
			}
			activated = true;
			animal.useGravity = false;
		}
	}

	private void Deactivate()
	{
		if (activated)
		{
			move.rotateToGround = rotateToGround;
			// Setting the multiplier back to 1 neutralises this ability's slowdown.
			move.AddMultiplier(this, 1f);
			foreach(var ability in abilitiesToDeactivate)
			{
				if(animal.abilities.Contains(ability))
					ability.RemoveDeactivator(this);
			}

			// Gravity is restored only while MoveAbility is active.
			if (move.active)
			{
				animal.useGravity = true;
			}
			activated = false;
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		// Undoes surf mode when this ability itself is switched off.
		Deactivate();
	}
}
