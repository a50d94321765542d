/*
 * Moves an animal along walls and ceilings with a capsule collider. On start it places its own
 * transform at the capsule's front cap. On activation it turns gravity off. Each Move sphere-casts
 * ahead, then downward, then along a fan of tilted rays to find a surface. It rotates the animal's
 * up axis toward that surface's normal, then moves the animal along its forward axis with a pull
 * along its own down axis. If nothing is found, FallCoroutine keeps world gravity on until a
 * collision reported to AnimalOnCollisionStay stops it and aligns the animal to the contact
 * normal. Endurance drains while moving, and age changes rescale the casts.
 */
using System.Collections;
using UnityEngine;

[Prefix ("'Тараканье' передвижение", "Работает только с капсульным коллайдером", PrefixAttribute.PrefixType.Show)]
[UsesAnimation("", "", UsesAnimationAttribute.MoveType.All, tag = "surfaceMove")]
public class WallMoveAbility : BaseMoveAbility
{
	public LayerMask raycastMask;
	public GameObject buttonFall;

	private bool falling;
	private Coroutine fallCoroutine;
	private CapsuleCollider capsule;
	private Endurance endurance;
	private Vector3 totalVelocity;
	private float raycastLength;
	private Transform selfTransform;
	/// <summary>
	/// Stays at 1 until AgeChanged fires, and multiplies every cast radius and length.
	/// </summary>
	private float scale = 1f;

	public float enduranceDecrease = 1f;
	public float fallOffButtonShowAngle = 45f;
	public float fallOffset = 0.2f;
	public override void AbilityStart()
	{
		base.AbilityStart();
		selfTransform = transform;
		endurance = GetAbility<Endurance>();

		var ageAbility = GetAbility<AgeAbility>();
		if (ageAbility != null)
		{
			ageAbility.AgeChanged += OnAgeChanged;
		}

		capsule = animal.GetComponent<CapsuleCollider>();
		if (capsule != null)
		{
			// Puts the probe at the centre of the front cap: with height 2 and radius 0.5 it sits
			// 0.5 ahead of the capsule centre.
			selfTransform.localPosition = capsule.center + (capsule.height / 2f - capsule.radius) * Vector3.forward;
			selfTransform.localRotation = Quaternion.identity;
		}
		else
		{
			// Move dereferences capsule, so without one the ability is kept deactivated.
			AddDeactivator(animal);
		}
	}
	void OnAgeChanged(AgeAbility ability)
	{
		scale = ability.currentAge.Scale;
	}

	protected override void OnActivate ()
	{
		base.OnActivate ();
		foreach (var animator in animal.animators)
		{
			if (animator != null)
				animator.SetInteger("moveType", 0);
		}
		// Gravity is replaced in Move by a pull along the animal's own down axis.
		animal.useGravity = false;
	}

	protected override void Move ()
	{
		totalVelocity = animal.animalTransform.forward * moveDirection.z * moveSpeed * speedMultiplier;

		float yRotationForAuto = 0;
		// Set to ±1 only when |z| is above 0.1, and used only to lengthen the forward cast by one
		// capsule height.
		if(Mathf.Abs(moveDirection.z) > 0.1f)
			yRotationForAuto = moveDirection.z > 0f ? 1f : -1f;

		// The probe slides from the back cap at z = -1 to the front cap at z = 1, following the
		// input.
		selfTransform.localPosition = capsule.center + moveDirection.z * (capsule.height / 2f - capsule.radius) * Vector3.forward;
		if(falling) 
		{
			totalVelocity = Vector3.zero;
			return;
		}

		if (endurance != null)
			endurance.Value -= enduranceDecrease * refreshTime;

		raycastLength = scale * capsule.radius * 2f;
		var dir = selfTransform.forward * (moveDirection.z >= 0f ? 1f :  - 1f);
		var ray = new Ray(selfTransform.position, dir);
		RaycastHit hit;
		// Example with radius 0.5, scale 1, z 0.5, moveSpeed 2 and height 2: 1 × 0.5 × 2 + 1 × 2 =
		// 3.
		var distance = raycastLength * Mathf.Abs(moveDirection.z) * moveSpeed + Mathf.Abs(yRotationForAuto * capsule.height);

		bool firstRaycast = Physics.SphereCast(ray, scale * capsule.radius * 0.8f, out hit, distance, raycastMask, QueryTriggerInteraction.Ignore);
		if(firstRaycast)
		{
			// A closer hit turns faster: with radius 0.5 at distance 0.25 the speed is 4 before
			// LerpRotate scales it.
			LerpRotate(hit.normal, scale * capsule.radius * 2f / hit.distance);
		}
		else
		{
			var secondRay = new Ray(selfTransform.position, base.transform.up * - 1f);
			RaycastHit hitSecondary;
			bool secondRaycast = Physics.SphereCast(secondRay, scale * capsule.radius * 0.8f, out hitSecondary, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);
			if(secondRaycast)
			{
				LerpRotate(hitSecondary.normal, capsule.radius * 8f + hitSecondary.distance * 2f);
			}
			else
			{
				SideRaycasts( moveDirection.z >= 0f ? 1f : -1f);
			}
		}

		animal.animalTransform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);

		//сила гравитации относительно животного;
		totalVelocity -= animal.animalTransform.up;

		// A CharacterController gets a per-step displacement, while a rigidbody gets the velocity
		// itself.
		if (animal.cc != null)
		{
			animal.cc.Move(totalVelocity * refreshTime);
		}
		else
		{
			animal.rb.velocity = totalVelocity;
		}
	}

	void SideRaycasts(float direction)
	{
		//raycast strafe
		RaycastHit hit = new RaycastHit();
		var secondRay = new Ray(selfTransform.position, selfTransform.up * - 1f);
		float triesIteration = 1f;
		// The first try points straight down. After each miss the ray tilts from down toward
		// backward relative to the movement as triesIteration drops by 0.2, and raycastLength
		// grows by one step of travel; Move resets it each call.
		while(!Physics.Raycast(secondRay, out hit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore) && triesIteration >= 0f)
		{
			secondRay.direction = selfTransform.up * -triesIteration + selfTransform.forward * (-direction * (1f - triesIteration));
			triesIteration -= 0.2f;
			raycastLength += moveSpeed * speedMultiplier * refreshTime;
		}
		// On a miss the hit keeps a null collider, so every try missed and the animal falls.
		if(hit.collider != null)
		{
			// Larger distance and larger angle between the current up axis and the normal both
			// speed up the turn.
			LerpRotate(hit.normal, capsule.radius + hit.distance * 10f + Vector3.Angle(animal.animalTransform.up , hit.normal) * Mathf.Deg2Rad);
		}
		else
		{
			FallOff();
		}
	}

	void LerpRotate(Vector3 normal, float speed)
	{
		// The lerp factor is speed × deltaTime, and Vector3.Lerp clamps it, so a factor of 1 or
		// more snaps fully to the surface.
		speed *= 4f + moveSpeed;
		var yrotation = Vector3.Lerp(animal.animalTransform.up, normal, Time.deltaTime * speed);
		// Crossing right with the normal gives a forward direction lying in the surface.
		var xrotation = Vector3.Lerp(selfTransform.forward, Vector3.Cross(selfTransform.right, normal), Time.deltaTime * speed);
		animal.animalTransform.LookAt(animal.animalTransform.position + xrotation, yrotation);
		if (buttonFall != null)
		{
			// A vertical wall, at 90° from world up, exceeds the default 45° and shows the fall
			// button.
			var angle = Vector3.Angle(normal, Vector3.up);
			if(angle > fallOffButtonShowAngle)
			{
				buttonFall.SetActive(true);
			}
			else
			{
				buttonFall.SetActive(false);
			}
		}
	}

	public void FallOff()
	{
		// The guard keeps a second coroutine from starting during a fall.
		if(!falling)
		{
			// Registering makes collision contacts reach AnimalOnCollisionStay, which ends the
			// fall.
			animal.collisionCheckers.Add (this);
			fallCoroutine = StartCoroutine(FallCoroutine());
		}
	}

	public override void AnimalOnCollisionStay(Collision col)
	{
		falling = false;
		if(fallCoroutine != null)
		{
			// Stopping the coroutine skips its own gravity reset, so gravity is switched off again
			// below.
			StopCoroutine(fallCoroutine);
			var contactPoint = col.contacts[0].normal;
			animal.collisionCheckers.Remove (this);

			var yrotation = contactPoint;
			var xrotation = Vector3.Cross(selfTransform.right, contactPoint);
			animal.animalTransform.LookAt(animal.animalTransform.position + xrotation, yrotation);
		}
		animal.useGravity = false;

	}

	IEnumerator FallCoroutine()
	{
		if (playerAbility)
		{
			buttonFall.SetActive(false);
		}
		falling = true;
		// Lifting by fallOffset moves the animal clear of the surface before gravity acts.
		animal.animalTransform.position += animal.animalTransform.up * fallOffset;
		animal.animalTransform.eulerAngles =  animal.animalTransform.eulerAngles.Y();
		animal.useGravity = true;
		while(falling)
		{
			animal.animalTransform.eulerAngles =  animal.animalTransform.eulerAngles.YZ();
			yield return 0;
		}
		animal.useGravity = false;
	}

	protected override void CastPlayerJoystick ()
	{
		var joystick = Player.Instance.Joystick;
		// Joystick x turns the animal and joystick y drives it forward or back.
		moveDirection = new Vector3 (joystick.x,0f,joystick.y);
	}

	protected override void CastBotMovement ()
	{
		if (pathFindAbility.target != null && pathFindAbility.target != transform)
		{
			var localTarget = transform.InverseTransformDirection(pathFindAbility.target.position - transform.position);
			moveDirection = localTarget.XZ().normalized;
			// Within one unit the forward input is cubed, so it eases near the target: 0.5 becomes
			// 0.125.
			if(localTarget.z < 1f && localTarget.z > -1f)
				moveDirection.z = localTarget.z * localTarget.z * localTarget.z;
		}
		else
		{
			moveDirection = Vector3.zero;
		}
	}
}
