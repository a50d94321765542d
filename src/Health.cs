using UnityEngine;

/// <summary>
/// Health of the animal: damage lowers it, and the animal dies once, when it reaches 0; its other
/// abilities are then held off.
/// </summary>
public class Health : StatAbility
{
	/// <summary>
	/// Where the corpse is held when it is carried as food.
	/// </summary>
	public Transform grabPosition;
	public CorpseType corpseType;

	/// <summary>
	/// Time.realtimeSinceStartup of the last damage.
	/// </summary>
	[System.NonSerialized]
	public float lastDamage;

	/// <summary>
	/// Raised once, with the cause: the damage message, or "" when Value was set to 0.
	/// </summary>
	public System.Action<Health, string> Death;
	/// <summary>
	/// Raised on every damage with its source and message.
	/// </summary>
	public System.Action<Object, Health, string> Damaged;

	private float baseMaxValue;
	private bool dead;
	private bool damaging;

	/// <summary>
	/// Sets maxValue to the starting maximum times this.
	/// </summary>
	public float maxValueMultiplier
	{
		set
		{
			maxValue = baseMaxValue * value;
			Value = this.value;
		}
	}

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		baseMaxValue = maxValue;
	}

	public void ApplyDamage(Object source, string message, float amount)
	{
		lastDamage = Time.realtimeSinceStartup;
		// Death waits until Damaged has been raised.
		damaging = true;
		Value -= amount;
		damaging = false;
		if (Damaged != null)
		{
			Damaged(source, this, message);
		}
		CheckDeath(source, message);
	}

	/// <summary>
	/// The same as ApplyDamage(source, message, amount). No caller says what the two flags mean,
	/// so they change nothing.
	/// </summary>
	public void ApplyDamage(Object source, string message, float amount, bool firstFlag, bool secondFlag)
	{
		ApplyDamage(source, message, amount);
	}

	protected override void OnValueChanged(float delta)
	{
		base.OnValueChanged(delta);
		if (!damaging)
		{
			CheckDeath(null, "");
		}
	}

	private void CheckDeath(Object source, string message)
	{
		if (dead || value > 0f)
		{
			return;
		}
		dead = true;
		// A kill counts when the player or one of its abilities dealt the damage to another animal.
		var ability = source as Ability;
		Object killer = ability != null ? ability.animal : source;
		if (killer != null && killer == Player.Instance && animal != Player.Instance && RecordsCounter.Instance != null)
		{
			RecordsCounter.Instance.killedAnimals++;
		}
		if (Death != null)
		{
			Death(this, message);
		}
		// A dead creature does nothing of its own; its body stays for predators, eating and grabbing.
		foreach (Ability other in animal.abilities)
		{
			if (other != this)
			{
				other.AddDeactivator(this);
			}
		}
	}
}
