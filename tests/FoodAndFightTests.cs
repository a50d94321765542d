/*
 * Tests eating, grabbing, fights, sleep and the bots' behaviours by building a small scene per
 * test and stepping it with Host.Run. xUnit makes a new instance for each test, so the constructor
 * sets up the managers before every one. The helpers only add creatures: a player at the origin,
 * or a bot at a ground point, with a list of ability types. Food made by SceneBuilder.Food at (0,
 * −0.5, 1.5) lies within the player's reach, as the tests that eat it right away show.
 */
using UnityEngine;
using Xunit;

public class FoodAndFightTests : GameTest
{
	public FoodAndFightTests()
	{
		SceneBuilder.Managers();
	}

	static Player Player(params System.Type[] abilities)
	{
		return SceneBuilder.Creature<Player>("Player", Vector3.zero, Animal.Side.Ally, false, abilities);
	}

	static Bot Bot(float x, float z, Animal.Side side, params System.Type[] abilities)
	{
		return SceneBuilder.Creature<Bot>("Bot", new Vector3(x, 0f, z), side, false, abilities);
	}

	static float Stat<T>(Animal animal) where T : StatAbility
	{
		return animal.GetAbility<T>().Value;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Passes within 0.01 units; on failure the message prints both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " / " + actual);
	}

	[Fact]
	public void EatingFoodInReachRaisesHealthAndSatietyAndUsesTheFoodUp()
	{
		Player player = Player(typeof(Health), typeof(Satiety), typeof(EatAbility), typeof(GrabAbility));
		Food food = SceneBuilder.Food(new Vector3(0f, -0.5f, 1.5f));
		player.GetAbility<Health>().Value = 50f;
		player.GetAbility<Satiety>().Value = 40f;
		Host.Run(0.1f);
		player.GetAbility<EatAbility>().Act();
		// One bite of this food takes health from 50 to 65 and satiety from 40 to 54 or 55.
		Host.Run(1f);
		// == null is true for a destroyed object, as with Unity's Object equality.
		Assert.True(food == null);
		Assert.Equal(65f, Stat<Health>(player), 3);
		Assert.InRange(Stat<Satiety>(player), 54f, 55f);
		// A food whose box sits on a part of it is out of reach, to eat or grab, once that part leaves.
		Food far = new GameObject("Food").AddComponent<Food>();
		far.size = 1f;
		var part = new GameObject("Part");
		part.transform.SetParent(far.transform, false);
		part.AddComponent<BoxCollider>().isTrigger = true;
		far.transform.position = new Vector3(0f, -0.5f, 1.5f);
		Host.Run(0.1f);
		// Only the child carries a collider, so reach has to be dropped when that part leaves,
		// even though the Food component is on the parent.
		far.transform.position = new Vector3(0f, -0.5f, 20f);
		Host.Run(0.1f);
		Assert.False(player.GetAbility<GrabAbility>().active);
		player.GetAbility<EatAbility>().Act();
		Host.Run(1f);
		// The food is still there, since it was out of reach and so was not eaten.
		Assert.True(far != null);
	}

	[Fact]
	public void GrabbedFoodIsCarriedInTheMouthAndDroppedOnTheGround()
	{
		Player player = Player(typeof(MoveAbility), typeof(GrabAbility));
		GrabAbility grab = player.GetAbility<GrabAbility>();
		// Mask 1 is layer 0, the layer of the ground the drop is placed on.
		grab.releaseRaycastMask = 1;
		Food food = SceneBuilder.Food(new Vector3(0f, -0.5f, 1.5f));
		Collider box = food.GetComponent<Collider>();
		// The food starts solid so the test can see grabbing turn it into a trigger and dropping
		// turn it back.
		box.isTrigger = false;
		Host.Run(0.1f);
		grab.Act();
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(2f);
		Near(grab.mouth.position, food.transform.position);
		Assert.True(box.isTrigger);
		grab.Act();
		Vector3 dropped = food.transform.position;
		Host.Run(1f);
		Assert.False(box.isTrigger);
		// Dropping places the food at once at y −1, ahead of where the player walked (past z 2.5),
		// and it stays there over the next second.
		Assert.Equal(-1f, dropped.y, 3);
		Assert.True(dropped.z > 2.5f);
		Near(dropped, food.transform.position);
	}

	[Fact]
	public void AnimalKilledByThePlayerBecomesFoodItEats()
	{
		Player player = Player(typeof(Health), typeof(Satiety), typeof(EatAbility), typeof(AttackAbility), typeof(PredatorAbility));
		Bot prey = Bot(0f, 2f, Animal.Side.Enemy, typeof(Health), typeof(MoveAbility), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AgressiveAbility));
		// Eating a Medium corpse lifts satiety from 40 to 79 or 80, about 40, well beyond the 15
		// or so from the plain food in the first test.
		prey.GetAbility<Health>().corpseType = CorpseType.Medium;
		// 100 damage kills the prey, at its full health of 100, with one attack.
		player.GetAbility<AttackAbility>().damage = 100f;
		player.GetAbility<Satiety>().Value = 40f;
		Host.Run(0.1f);
		player.GetAbility<AttackAbility>().Act();
		Host.Run(0.1f);
		player.GetAbility<EatAbility>().Act();
		Host.Run(1f);
		Assert.True(prey == null);
		Assert.InRange(Stat<Satiety>(player), 79f, 80f);
		// The player's kill shows in the records panel as one defeat.
		Assert.Equal("1 defeat", UIController.Instance.recordsPanel.killedText.text);
	}

	[Fact]
	public void PoisonAttackHurtsOtherSidesInReachWhileVenomLasts()
	{
		Player player = Player(typeof(Venom), typeof(MoveAbility), typeof(PoisonAttack));
		// Both bots stand 2 ahead of the player, 0.6 to either side: one of another side and one
		// of the player's.
		Bot foe = Bot(-0.6f, 2f, Animal.Side.Enemy, typeof(Health));
		Bot friend = Bot(0.6f, 2f, Animal.Side.Ally, typeof(Health));
		PoisonAttack poison = player.GetAbility<PoisonAttack>();
		Host.Run(0.1f);
		// The venom is set after the first frames; 20 is enough for the button to show.
		player.GetAbility<Venom>().Value = 20f;
		Assert.True(poison.button.gameObject.activeSelf);
		poison.Act();
		Host.Run(1.5f);
		// The foe takes about 5 damage in 1.5 seconds and the ally none. The venom spent drops
		// below neededVenom, which hides the button.
		Assert.InRange(Stat<Health>(foe), 94f, 96f);
		Assert.Equal(100f, Stat<Health>(friend));
		Assert.True(Stat<Venom>(player) < poison.neededVenom);
		Assert.False(poison.button.gameObject.activeSelf);
	}

	[Fact]
	public void SleepingAtHomePausesAndRestoresHealthAndWakefulness()
	{
		Player player = Player(typeof(Health), typeof(Sleepinness), typeof(MoveAbility), typeof(SleepAbility));
		var home = new GameObject("Home");
		// The home is a trigger box 2 ahead of the player, within reach for the sleep to start
		// there.
		home.transform.position = new Vector3(0f, 0f, 2f);
		home.AddComponent<BoxCollider>().isTrigger = true;
		home.AddComponent<Home>();
		player.GetAbility<Health>().Value = 40f;
		player.GetAbility<Sleepinness>().Value = 20f;
		Host.Run(0.1f);
		player.GetAbility<SleepAbility>().Act();
		Host.Run(3f);
		GameObject controls = UIController.Instance.controlButtons;
		// Three seconds in, the game is paused and the control buttons are hidden while the player
		// sleeps.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(controls.activeSelf);
		Host.Run(6f);
		// Six seconds later the sleep has ended, although timeScale was 0 when they began: time
		// runs, the controls show, and health and wakefulness are near full.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(controls.activeSelf);
		Assert.Equal(100f, Stat<Health>(player));
		Assert.InRange(Stat<Sleepinness>(player), 99f, 100f);
		WalksForward(player);
	}

	/// <summary>The joystick held forward for a second walks the player a unit.</summary>
	static void WalksForward(Player player)
	{
		SceneBuilder.Joystick(0f, 1f);
		float z = player.transform.position.z;
		Host.Run(1f);
		Assert.Equal(z + 1f, player.transform.position.z, 0.05f);
	}

	[Fact]
	public void AggressiveBotChasesAndBitesThePlayerThenLetsGo()
	{
		Player player = Player(typeof(Health), typeof(MoveAbility));
		// At speed 20 the player outruns the wolf; two seconds of full stick move it 40 units.
		player.GetAbility<MoveAbility>().moveSpeed = 20f;
		Bot wolf = Bot(0f, -6f, Animal.Side.Enemy, typeof(Health), typeof(MoveAbility), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AgressiveAbility));
		Host.Run(8f);
		// After eight seconds the wolf has closed in past z −4 and has bitten at least 10 health
		// off.
		Assert.True(wolf.transform.position.z > -4f);
		Assert.True(Stat<Health>(player) <= 90f);
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(2f);
		SceneBuilder.Joystick(0f, 0f);
		Host.Run(3f);
		Vector3 at = wolf.transform.position;
		Host.Run(2f);
		// Out of reach, the wolf gives up and stands still: the position taken after three idle
		// seconds still matches two seconds later.
		Assert.False(wolf.GetAbility<AgressiveAbility>().activated);
		Near(at, wolf.transform.position);
		// Back in front of the wolf: it bites again until the player kills it, then lies still.
		player.transform.position = at + wolf.transform.forward * 5f;
		float health = Stat<Health>(player);
		Host.Run(6f);
		Assert.True(Stat<Health>(player) < health);
		// 100 damage kills the wolf. From then on the player's health stays the same, and the body
		// does not move while the player walks 10 units (0.5 s at speed 20).
		wolf.GetAbility<Health>().ApplyDamage(player, "attack", 100f);
		health = Stat<Health>(player);
		at = wolf.transform.position;
		Host.Run(3f);
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(0.5f);
		SceneBuilder.Joystick(0f, 0f);
		Host.Run(3f);
		Assert.Equal(health, Stat<Health>(player));
		Near(at, wolf.transform.position);
	}

	[Fact]
	public void AnAttackerFromAnotherSideOutOfReachStillDrawsTheAggressiveBotIntoAFight()
	{
		Player player = Player(typeof(Health));
		Bot wolf = Bot(0f, -15f, Animal.Side.Enemy, typeof(Health), typeof(MoveAbility), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AgressiveAbility));
		// The deer stands 10 units from the wolf, out of bite reach.
		Bot deer = Bot(10f, -15f, Animal.Side.Ally, typeof(Health), typeof(AttackAbility));
		Host.Run(3f);
		// A 1-point hit through the deer's attack ability names the deer as the attacker.
		wolf.GetAbility<Health>().ApplyDamage(deer.GetAbility<AttackAbility>(), "attack", 1f);
		Host.Run(2f);
		// The wolf targets the deer, with its MoveAbility off.
		Assert.Equal(deer.transform, wolf.GetAbility<PathFindAbility>().target);
		Assert.False(wolf.GetAbility<MoveAbility>().active);
		// The player goes far off, so the wolf lets go; the deer dying then does not send it after the player.
		player.transform.position = new Vector3(0f, 0f, 100f);
		Host.Run(3f);
		Assert.False(wolf.GetAbility<AgressiveAbility>().activated);
		// The deer is killed with no source; the wolf's path target then falls back to its own
		// transform rather than the distant player.
		deer.GetAbility<Health>().ApplyDamage(null, "attack", 100f);
		Host.Run(0.1f);
		Assert.Equal(wolf.transform, wolf.GetAbility<PathFindAbility>().target);
	}

	[Fact]
	public void AllyFollowsItsOwnerAndBitesAnAggressiveBotNearby()
	{
		Player player = Player(typeof(Health), typeof(MoveAbility));
		player.GetAbility<MoveAbility>().moveSpeed = 3f;
		Bot ally = Bot(0f, -3f, Animal.Side.Enemy, typeof(Health), typeof(MoveAbility), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AllyAbility));
		ally.GetAbility<MoveAbility>().moveSpeed = 3f;
		AllyAbility allyAbility = ally.GetAbility<AllyAbility>();
		allyAbility.allyDefenseRadius = 10f;
		// ~0 sets every bit, so every layer counts for the defence search within 10 units.
		allyAbility.allyDefenseMask = ~0;
		// SetAlly also takes the bot out of BotManager's bot list, although it was built on the
		// Enemy side.
		allyAbility.SetAlly(player);
		Assert.DoesNotContain(ally, BotManager.Instance.bots);
		SceneBuilder.Joystick(0f, 1f);
		Host.Run(2f);
		SceneBuilder.Joystick(0f, 0f);
		Host.Run(2f);
		// At speed 3 the player walks 6 units in two seconds, and the ally follows from z −3 to
		// past z 2.
		Assert.True(ally.transform.position.z > 2f);
		// The foe appears 4 to the side and 3 ahead of the ally, 5 units away and inside the
		// 10-unit defence radius, and is bitten within ten seconds.
		Bot foe = Bot(4f, ally.transform.position.z + 3f, Animal.Side.Enemy, typeof(Health), typeof(PathFindAbility), typeof(PeacefulAbility), typeof(AttackAbility), typeof(AgressiveAbility));
		Host.Run(10f);
		Assert.True(Stat<Health>(foe) < 100f);
		// Its owner far away, it leaves the fight and goes back to the owner.
		player.transform.position = new Vector3(0f, 0f, 100f);
		Host.Run(5f);
		Assert.Equal(player.transform, allyAbility.GetAbility<PathFindAbility>().target);
	}

	[Fact]
	public void CarDrivesToACarPointHitsAnAnimalAndExplodesOnDeath()
	{
		// The player is put 50 units aside, out of the car's way.
		Player(typeof(Health)).transform.position = new Vector3(50f, 0f, 0f);
		BotManager.Instance.carPoints = new[] { new GameObject("CarPoint").transform };
		BotManager.Instance.carPoints[0].position = new Vector3(0f, 0f, 30f);
		Bot prefab = SceneBuilder.Creature<Bot>("Car", Vector3.zero, Animal.Side.Enemy, true, typeof(Health), typeof(MoveAbility), typeof(PathFindAbility), typeof(CarAbility));
		prefab.gameObject.AddComponent<Rigidbody>();
		// includeInactive set to true finds the ability even on an inactive object of the prefab.
		prefab.GetComponentInChildren<MoveAbility>(true).moveSpeed = 5f;
		var boom = new GameObject("Boom").AddComponent<ParticleSystem>();
		boom.transform.SetParent(prefab.transform, false);
		prefab.GetComponentInChildren<CarAbility>(true).explosionEffect = boom;
		Bot car = Object.Instantiate(prefab);
		// Two car models, with nothing to choose between them: the first one drives.
		var cars = (System.Collections.IList)typeof(CarAbility).GetField("cars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(car.GetAbility<CarAbility>());
		for (int i = 0; i < 2; i++)
		{
			// The true argument lets Activator use a non-public parameterless constructor.
			object model = System.Activator.CreateInstance(cars.GetType().GetGenericArguments()[0], true);
			Set(model, "carModel", new GameObject("Model"));
			Set(model, "wheels", new Transform[0]);
			cars.Add(model);
		}
		// The deer stands on the way to the car point at z 30.
		Bot deer = Bot(0f, 8f, Animal.Side.Enemy, typeof(Health));
		Host.Run(5f);
		Vector3 stopped = car.transform.position;
		Assert.True(stopped.z > 5f);
		// The car hit the deer for half its health, from 100 to 50, and stopped past z 5; the next
		// second shows that it stays there.
		Assert.Equal(50f, Stat<Health>(deer));
		Host.Run(1f);
		Near(stopped, car.transform.position);
		// Killing the car plays its explosion effect within a second and removes the car within
		// five more.
		car.GetAbility<Health>().ApplyDamage(null, "attack", 100f);
		Host.Run(1f);
		Assert.True(car.GetComponentInChildren<ParticleSystem>().isPlaying);
		Host.Run(5f);
		Assert.True(car == null);
	}

	[Fact]
	public void SpecialFoodFillsAThirdOfTheVenomInsteadOfSatiety()
	{
		Player player = Player(typeof(Health), typeof(Satiety), typeof(Venom), typeof(EatAbility));
		SceneBuilder.Food(new Vector3(0f, -0.5f, 1.5f)).isSpecial = true;
		player.GetAbility<Venom>().Value = 10f;
		player.GetAbility<Satiety>().Value = 40f;
		Host.Run(0.1f);
		player.GetAbility<EatAbility>().Act();
		Host.Run(1f);
		// Venom rises from 10 by a third of 100, while satiety gets nothing and drops below 40.
		Assert.Equal(10f + 100f / 3f, Stat<Venom>(player), 2);
		Assert.True(Stat<Satiety>(player) < 40f);
	}

	[Fact]
	public void UsedUpFoodTakesItsEmptiedParentAlongButInfiniteFoodStays()
	{
		EatAbility eat = Player(typeof(Health), typeof(Satiety), typeof(EatAbility)).GetAbility<EatAbility>();
		var plate = new GameObject("Plate").transform;
		Food first = SceneBuilder.Food(new Vector3(9f, 0f, 9f));
		Food second = SceneBuilder.Food(new Vector3(9f, 0f, 9f));
		Food endless = SceneBuilder.Food(new Vector3(-9f, 0f, 9f));
		first.transform.SetParent(plate);
		// SetParent keeps the world pose, so both foods stay at (9, 0, 9), far from the player,
		// and are eaten by direct Eat calls.
		second.transform.SetParent(plate);
		first.needToDestroyParent = second.needToDestroyParent = endless.infinite = true;
		Host.Run(0.1f);
		// An Eat of 1 uses the first food up; the plate stays because the second food is still on
		// it.
		first.Eat(eat, 1f);
		Host.Run(0.1f);
		Assert.True(first == null && plate != null);
		second.Eat(eat, 1f);
		// Once the second food is gone the plate is empty and is destroyed too; the infinite food
		// survives with its progress reset to 0.
		endless.Eat(eat, 1f);
		Host.Run(0.1f);
		Assert.True(plate == null && endless != null);
		Assert.Equal(0f, endless.progress);
	}

	[Theory]
	[InlineData(100f, Animal.Side.Enemy, 1f, false, false)]
	[InlineData(0f, Animal.Side.Ally, 1f, false, false)]
	[InlineData(0f, Animal.Side.Enemy, 1f, true, true)]
	[InlineData(0f, Animal.Side.Enemy, 2f, true, false)]
	public void OnlyCorpsesOfOtherSidesCanBeEatenAndOnlySmallOnesGrabbed(float health, Animal.Side side, float size, bool eats, bool grabs)
	{
		Player player = Player(typeof(Health), typeof(Satiety), typeof(EatAbility), typeof(GrabAbility));
		Bot body = Bot(0f, 2f, side, typeof(Health));
		// The bot's own body is the food, 2 ahead of the player, with the row's size.
		body.gameObject.AddComponent<Food>().size = size;
		// Its own trigger box would reach the player's trigger as a child of the food, with no Animal on it.
		body.GetComponentInChildren<PlayerTriggerCollider>().gameObject.SetActive(false);
		// Rows: a live body at full health offers nothing, and a dead ally offers nothing. A dead
		// enemy of size 1 can be eaten and grabbed, and one of size 2 can only be eaten.
		body.GetAbility<Health>().Value = health;
		Host.Run(0.1f);
		Assert.Equal(eats, player.GetAbility<EatAbility>().button.gameObject.activeSelf);
		Assert.Equal(grabs, player.GetAbility<GrabAbility>().button.gameObject.activeSelf);
	}

	[Fact]
	public void GrabbingWithTheBagOptionWrapsTheFoodInABagAndCarriesIt()
	{
		var bag = new GameObject("Bag");
		Host.Asset(bag);
		bag.AddComponent<BoxCollider>().isTrigger = true;
		bag.AddComponent<Food>();
		// The bag object is the prefab the grab copies when useBag is on.
		GamePrefabs.Prefabs.FoodBag = bag;
		Player player = Player(typeof(MoveAbility), typeof(GrabAbility));
		GrabAbility grab = player.GetAbility<GrabAbility>();
		grab.useBag = true;
		Food food = SceneBuilder.Food(new Vector3(0f, -0.5f, 1.5f));
		Host.Run(0.1f);
		grab.Act();
		Host.Run(2f);
		// The grabbed food is replaced: it is destroyed, and the mouth holds a copied bag.
		Assert.True(food == null);
		Assert.True(grab.foodInMouth.isBag);
		Near(grab.mouth.position, grab.foodInMouth.transform.position);
	}

	[Fact]
	public void WakefulnessRunningOutForcesASleepThatRefillsOnlyPartOfIt()
	{
		Player player = Player(typeof(Health), typeof(Sleepinness), typeof(MoveAbility), typeof(SleepAbility));
		player.GetAbility<Health>().Value = 40f;
		// Almost empty wakefulness runs out in the first frames and sends the player to sleep
		// without a home.
		player.GetAbility<Sleepinness>().Value = 0.01f;
		Host.Run(9f);
		Assert.Equal(100f, Stat<Health>(player));
		// The forced sleep restores health to 100 but wakefulness only to 29 or 30, and the sleep
		// ability's object ends up switched off.
		Assert.InRange(Stat<Sleepinness>(player), 29f, 30f);
		Assert.False(player.GetAbility<SleepAbility>().gameObject.activeSelf);
		WalksForward(player);
	}

	[Fact]
	public void HealthReportsEveryHitButDiesOnceAndCountsOnlyThePlayersKills()
	{
		Player();
		Health health = Bot(5f, 5f, Animal.Side.Enemy, typeof(Health)).GetAbility<Health>();
		Health other = Bot(-5f, 5f, Animal.Side.Ally, typeof(Health)).GetAbility<Health>();
		int hits = 0, deaths = 0;
		health.Damaged += (source, h, message) => hits++;
		health.Death += (h, message) => deaths++;
		Host.Run(0.1f);
		for (int i = 0; i < 3; i++)
		{
			// Three hits of 60 on 100 health leave 40, then 0, then still 0. Each hit raises
			// Damaged, but Death fires once.
			health.ApplyDamage(other, "bite", 60f);
		}
		Host.Run(0.1f);
		Assert.Equal(3, hits);
		Assert.Equal(1, deaths);
		// The killer is another bot's Health, not the player, so the kill counter stays at 0.
		Assert.Equal("0 defeat", UIController.Instance.recordsPanel.killedText.text);
	}

	[Fact]
	public void RecheckDropsObjectsDestroyedInsideTheTrigger()
	{
		Player player = Player(typeof(Health), typeof(Satiety), typeof(EatAbility));
		Food food = SceneBuilder.Food(new Vector3(0f, -0.5f, 1.5f));
		Host.Run(0.1f);
		PlayerTriggerCollider trigger = player.GetComponentInChildren<PlayerTriggerCollider>();
		Object.Destroy(food.gameObject);
		Host.Run(0.1f);
		// The destroyed food is still listed in collidedObjects and reads as null.
		Assert.Contains(trigger.collidedObjects, o => o == null);
		// RecheckItems removes such dead entries.
		trigger.RecheckItems();
		Assert.DoesNotContain(trigger.collidedObjects, o => o == null);
	}
}
