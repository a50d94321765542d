using UnityEngine;

/// <summary>
/// A stat of the animal, kept between 0 and maxValue.
/// </summary>
public abstract class StatAbility : PassiveAbility
{
	[Header("Stat")]
	[SerializeField]
	protected float value = 100f;
	public float maxValue = 100f;
	[SerializeField]
	protected float regeneration = 5f;

	/// <summary>
	/// Raised with the stat and the change whenever Value changes.
	/// </summary>
	public System.Action<StatAbility, float> ValueChanged;

	/// <summary>
	/// Regeneration per second; each stat decides how it is used.
	/// </summary>
	public float Regeneration
	{
		get { return regeneration; }
	}

	/// <summary>
	/// The stat, clamped to 0..maxValue: adding infinity fills it.
	/// </summary>
	public float Value
	{
		get { return this.value; }
		set
		{
			var newValue = Mathf.Clamp(value, 0f, maxValue);
			if (newValue != this.value)
			{
				var delta = newValue - this.value;
				this.value = newValue;
				OnValueChanged(delta);
			}
		}
	}

	public void Regen(float amount)
	{
		Value += amount;
	}

	/// <summary>
	/// Runs after Value has changed by delta.
	/// </summary>
	protected virtual void OnValueChanged(float delta)
	{
		if (ValueChanged != null)
		{
			ValueChanged(this, delta);
		}
	}
}
