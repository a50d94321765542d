/*
 * Lets an animal eat food objects that its trigger reports. Qualifying items become activators,
 * and Act fixes the newest one as the current food and fires StartEating. Each Update passes
 * eatTime per second to Food.Eat and turns the progress gained into health and satiety, or into
 * venom for special food. Leaving the trigger or being destroyed removes the food, and EndEating
 * fires if it was the current one.
 */
using UnityEngine;

[UsesAnimation("eat", "")]
[Prefix("Способность есть", null, PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Satiety), typeof(Health))]
public class EatAbility : ActiveAbility, IItemChecker
{
    public float eatTime = 3.5f;
    public PlayerTriggerCollider trigger;
    public Food currentFood = null;

    public System.Action<Food> StartEating;
    public System.Action<Food> EndEating;
    public System.Action<Food> AteFood;

    Health health;
    Satiety satiety;
    Venom venom;
    GrabAbility grabAbility;

    public int specialFoodReward = 200;

    public override void AbilityStart()
    {
        base.AbilityStart();

        health = GetAbility<Health>();
        satiety = GetAbility<Satiety>();
        venom = GetAbility<Venom>();
        grabAbility = GetAbility<GrabAbility>();
        // Registers as an item checker on the trigger, after the ability lookups above are filled.
        trigger.itemCheckers.Add(this);
    }

    public override void Act()
    {
        if (activators.Count > 0)
        {
            // An existing current food is kept; only when none is set is the most recently added
            // activator taken.
            if (currentFood == null) currentFood = activators.LastItem() as Food;

            DestroyManager.RefreshTimer(currentFood.gameObject);

            if (StartEating != null) StartEating(currentFood);

            UIController.Instance.ResetProgressBar(buttonSprite, currentFood.progress);

            if (actionSounds.Length > 0) SoundManager.PlaySound(actionSounds.RandomItem(), 1, false, animal.animalTransform);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (activators.Count > 0 && currentFood != null)
        {
            animal.animators.ForEach(animator => animator.SetBool("eating", true));

            // Progress is scaled by frame time: with eatTime 3.5 and a 0.02 s frame, 0.07 is
            // offered and Eat returns the progress actually gained.
            var deltaProgress = currentFood.Eat(this, eatTime * Time.deltaTime);

            if (deltaProgress > 0)
            {
                UIController.Instance.ShowProgress(buttonSprite, currentFood.progress);
                if (!currentFood.isSpecial)
                {
                    // Restores scale with the gain: a delta of 0.1 with healthRestore 50 adds 5
                    // health.
                    if (health != null) health.Value += deltaProgress * currentFood.healthRestore;
                    if (satiety != null)
                    {
                        var deltaSatiety = deltaProgress * currentFood.satietyRestore;
                        satiety.Value += deltaSatiety;
                    }
                }
                else
                {
                    // Special food fills venom instead, so a whole item (progress 1) adds a third
                    // of venom's maximum.
                    if (venom != null) venom.Value += deltaProgress * venom.maxValue / 3;
                }
            }
        }
        else animal.animators.ForEach(animator => animator.SetBool("eating", false));
    }

    public void Ate(Food food)
    {
        animal.animators.ForEach(animator => animator.SetBool("eating", false));

        if (AteFood != null) AteFood(food);
    }

    void OnDestroyFood(Food food)
    {
        this.UncheckItem(food.gameObject);
    }

    public void CheckItem(GameObject item)
    {
        var food = Food.Check(item);
        if (food != null)
        {
            var otherAnimal = item.GetComponent<Animal>();
            if (otherAnimal != null)
            {
                var otherHealth = otherAnimal.GetAbility<Health>();
                // Living animals and same-side animals are skipped, so only dead animals of
                // another side count as food.
                if ((otherHealth != null && otherHealth.Value > 0) || otherAnimal.side == this.animal.side)
                    return;
            }

            this.AddActivator(food);
            // Unsubscribed in UncheckItem when the activator is removed.
            food.Destroyed += OnDestroyFood;

        }
    }

    public void UncheckItem(GameObject item)
    {
        var food = Food.Check(item);
        if (food != null)
        {
            // Unfinished food held in the grab ability's mouth stays an activator, so eating
            // continues outside the trigger.
            if (food.progress < 1 && grabAbility != null && grabAbility.foodInMouth == food) return;

            if (this.RemoveActivator(food))
            {
                food.Destroyed -= OnDestroyFood;
                if (food == currentFood)
                {
                    if (EndEating != null) EndEating(currentFood);
                    currentFood = null;
                }
            }
        }
    }
}
