/*
 * Drives a car bot between random car points, spins the wheels of the model in use, and stops for
 * good after hitting an animal in front of it. A front hit freezes the car and deals 50 damage to
 * the struck animal. On the car's death, every car model is hidden, the optional explosion and
 * smoke play, and the object is destroyed when the explosion ends. cars holds the model, wheels
 * and wheel speed of each variant.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Prefix("Автомобиль", "Car", PrefixAttribute.PrefixType.Show)]
[TargetRefresh(refreshType = RefreshMask.Timer, refreshMin = 0.2f, refreshMax = 5f, refreshTime = 2f)]
[RequiredAbility(typeof(PathFindAbility))]
public class CarAbility : PassiveAbility {

	public ParticleSystem explosionEffect;
	public GameObject smokeEffectPrefab;
	public float smokeDuration;

	[SerializeField]
	List<Car> cars;

	MoveAbility moveAbility;
	PathFindAbility pathFind;
	CustomizeModelAbility modelAbility;

	public override void AbilityStart() {
		base.AbilityStart();

		pathFind = GetAbility<PathFindAbility>();
		// Sets the path finder's graph mask to a fixed bitmask.
		pathFind.graphMask = 0b10;

		moveAbility = GetAbility<MoveAbility>();

		modelAbility = GetAbility<CustomizeModelAbility>();

		//sync cars and models
		if (modelAbility != null && modelAbility.totalObjects == cars.Count)
		{
			for (var i = 0; i < cars.Count; i++)
				if (cars[i].carModel == null)
					cars[i].carModel = modelAbility.gameObjects[i];
		}

		//subs
		GetAbility<Health>().Death += OnDeath;

		//forbidden explosion
		if (explosionEffect != null) 
		{
			explosionEffect.gameObject.SetActive(false);
			explosionEffect.Stop();
		}

		animal.collisionCheckers.Add(this);
	}

	public override void Act() {
		base.Act();

		//find new target
		if (pathFind.target == null || pathFind.TargetReached || pathFind.CurrentWaypointIndex == pathFind.PathPointsCount - 1 || pathFind.PathPointsCount <= 2) {
			pathFind.SetTarget(this, BotManager.Instance.carPoints.RandomItem());
		}
	}
	void Update(){
		if (moveAbility.enabled && cars.Count > 0)
		{
			var currentCar = 0;

			if (cars.Count > 1 && modelAbility != null && modelAbility.totalObjects > 1)
			{
				//index in customize and car list doesnt math, careful
				currentCar = modelAbility.selected;
			}

			foreach (var wheel in cars[currentCar].wheels)
				wheel.Rotate(Vector3.right, moveAbility.moveDirection.z * moveAbility.moveSpeed * Time.deltaTime * cars[currentCar].wheelRotationSpeed);
		}
	}

	public override void AnimalOnCollisionEnter(Collision col)
	{
		var forward = transform.TransformDirection(Vector3.forward);
 		var dir = col.transform.position - transform.position;

		// A negative dot product means the other object is behind the car, so rear contacts are
		// ignored.
		if (Vector3.Dot(forward, dir) < 0)
			return;
		
		var animal = col.gameObject.GetComponent<Animal>();
		if (animal != null)
        {
			// The car disables itself for good: it stops checking collisions, deactivates itself,
			// freezes its rigidbody and turns off movement.
			this.animal.collisionCheckers.Remove(this);
			AddDeactivator(this);

			this.animal.rb.constraints = RigidbodyConstraints.FreezeAll;
			if (this.animal.cc != null)
				this.animal.cc.enabled = false;

			var animalHealth = animal.GetAbility<Health>();
			if (animalHealth != null)
				animalHealth.ApplyDamage(this, "hit by car", 50, false, true);

			moveAbility.enabled = false;
        }
	}

	private void OnDeath(Health health, string message) {

		// With no explosion effect the delay is 0 and the object goes through DestroyManager right
		// away; otherwise it lasts as long as the explosion.
		float explosionTime = explosionEffect == null ? 0 : explosionEffect.main.duration;
		if (explosionTime == 0)
		{
			DestroyManager.Destroy(animal.gameObject, 0f, false);
		}
		else
		{
			Destroy(animal.gameObject, explosionTime);
		}

		if (cars.Count > 0) 
		{
			cars.ForEach((car) => { car.carModel.SetActive(false); });
		}

		if (explosionEffect != null) {
			explosionEffect.gameObject.SetActive(true);
			explosionEffect.Play();
		}

		if (smokeEffectPrefab != null) {
			var wrapper = Instantiate(smokeEffectPrefab, transform.position, Quaternion.identity);

			var smokeEffect = wrapper.GetComponent<ParticleSystem>();
			if (smokeEffect != null) 
			{
				smokeEffect.Play();
			}
			// The smoke lives for the explosion plus smokeDuration, e.g. 1.5 + 3 = 4.5 seconds.
			Destroy(wrapper, explosionTime + smokeDuration);
		}

	}

	[Serializable]
	class Car {
		public GameObject carModel;
		public Transform[] wheels;
		public float wheelRotationSpeed;
	}
}
