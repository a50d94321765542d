using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a creature: wires the abilities on its children and forwards contacts to the
/// collision checkers.
/// </summary>
public class Animal : MonoBehaviour
{
	#region Variables

	public Side side;
	/// <summary>
	/// Largest food it can carry, at scale 1.
	/// </summary>
	public float size = 1f;
	/// <summary>
	/// Pulls an enabled CharacterController down every physics step, and the Rigidbody falls only
	/// while it is on.
	/// </summary>
	public bool useGravity = true;

	[System.NonSerialized]
	public Transform animalTransform;
	[System.NonSerialized]
	public Rigidbody rb;
	[System.NonSerialized]
	public CharacterController cc;
	[System.NonSerialized]
	public List<Animator> animators;
	[System.NonSerialized]
	public List<Ability> abilities;
	/// <summary>
	/// Abilities that get this animal's collision, trigger and controller-hit messages.
	/// </summary>
	[System.NonSerialized]
	public List<Ability> collisionCheckers;

	private bool started;

	#endregion

	#region Unity Methods

	protected virtual void Awake()
	{
		animalTransform = transform;
		rb = GetComponent<Rigidbody>();
		cc = GetComponent<CharacterController>();
		animators = new List<Animator>(GetComponentsInChildren<Animator>(true));
		abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		collisionCheckers = new List<Ability>();
		foreach (Ability ability in abilities)
		{
			ability.animal = this;
			PassiveAbility passive = ability as PassiveAbility;
			if (passive != null)
			{
				SetRefresh(passive);
			}
		}
		foreach (Ability ability in abilities)
		{
			ability.AbilityAwake();
		}
	}

	protected void Start()
	{
		StartAbilities();
	}

	protected void FixedUpdate()
	{
		if (rb != null)
		{
			rb.useGravity = useGravity;
		}
		if (useGravity && cc != null && cc.enabled)
		{
			cc.Move(Physics.gravity * Time.deltaTime);
		}
	}

	#endregion

	/// <summary>
	/// Fills type and refreshTime, when 0, from the class's [TargetRefresh] (Update without one).
	/// </summary>
	private static void SetRefresh(PassiveAbility ability)
	{
		TargetRefreshAttribute refresh = (TargetRefreshAttribute)System.Attribute.GetCustomAttribute(ability.GetType(), typeof(TargetRefreshAttribute), true);
		if (ability.type == 0)
		{
			ability.type = PassiveAbility.RefreshType.Update;
			if (refresh != null && refresh.preferredRefresh != 0)
			{
				ability.type = refresh.preferredRefresh;
			}
			else if (refresh != null)
			{
				foreach (PassiveAbility.RefreshType type in new[] { PassiveAbility.RefreshType.Update, PassiveAbility.RefreshType.FixedUpdate, PassiveAbility.RefreshType.TimedDelay })
				{
					if (((int)refresh.refreshType & (int)type) != 0)
					{
						ability.type = type;
						break;
					}
				}
			}
		}
		if (ability.refreshTime == 0f && refresh != null)
		{
			ability.refreshTime = refresh.refreshTime;
		}
	}

	#region Abilities

	/// <summary>
	/// Runs every AbilityStart once, from Start or earlier for a restored child.
	/// </summary>
	public void StartAbilities()
	{
		if (started)
			return;
		started = true;
		foreach (Ability ability in abilities)
		{
			ability.AbilityStart();
		}
	}

	public T GetAbility<T>() where T : Ability
	{
		foreach (Ability ability in abilities)
		{
			if (ability is T)
			{
				return (T)ability;
			}
		}
		return null;
	}

	public List<T> GetAbilities<T>() where T : Ability
	{
		List<T> result = new List<T>();
		foreach (Ability ability in abilities)
		{
			if (ability is T)
			{
				result.Add((T)ability);
			}
		}
		return result;
	}

	/// <summary>
	/// The first ability of that type; null for a null type.
	/// </summary>
	public Ability GetAbility(System.Type type)
	{
		if (type != null)
		{
			foreach (Ability ability in abilities)
			{
				if (type.IsInstanceOfType(ability))
				{
					return ability;
				}
			}
		}
		return null;
	}

	#endregion

	#region Collisions

	/// <summary>
	/// Passes a message to every collision checker, over a copy, since checkers remove themselves.
	/// </summary>
	private void Forward(System.Action<Ability> message)
	{
		foreach (Ability ability in collisionCheckers.ToArray())
		{
			message(ability);
		}
	}

	protected void OnCollisionEnter(Collision col) => Forward(ability => ability.AnimalOnCollisionEnter(col));
	protected void OnCollisionStay(Collision col) => Forward(ability => ability.AnimalOnCollisionStay(col));
	protected void OnCollisionExit(Collision col) => Forward(ability => ability.AnimalOnCollisionExit(col));
	protected void OnTriggerEnter(Collider col) => Forward(ability => ability.AnimalOnTriggerEnter(col));
	protected void OnTriggerStay(Collider col) => Forward(ability => ability.AnimalOnTriggerStay(col));
	protected void OnTriggerExit(Collider col) => Forward(ability => ability.AnimalOnTriggerExit(col));
	protected void OnControllerColliderHit(ControllerColliderHit hit) => Forward(ability => ability.AnimalOnControllerColliderHit(hit));

	#endregion

	/// <summary>
	/// Which side the creature fights for.
	/// </summary>
	public enum Side
	{
		Enemy,
		Ally
	}

	/// <summary>
	/// Per-ability data read from the cloud sheet.
	/// </summary>
	public class CloudAbilitiesData
	{
	}
}
