/*
 * Lets an animal pick up a Food item in its mouth and put it down again. The trigger collider
 * reports nearby objects through CheckItem and UncheckItem, which add or remove carryable food as
 * activators, so the grab button is available only while such an item is in reach. Act alternates:
 * with nothing held it takes the most recently added activator, fires Grab, deactivates the listed
 * abilities and attaches the item to the mouth, and FixedUpdate keeps it there each physics step.
 * With something held it drops it below the mouth, fires Release and lifts those deactivations.
 * With useBag set, food that is not yet a bag is first turned into a bag over a fade and progress
 * bar, then picked up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Перенос. Использует даммик 'рот', осторожно!
/// </summary>
[Prefix("Перенос",
    "Grab. Использует даммик 'рот', осторожно!", PrefixAttribute.PrefixType.Show)]
public class GrabAbility : ActiveAbility, IItemChecker
{
    /// <summary>
    /// Когда схватили еду
    /// </summary>
    public System.Action<Food> Grab;
    /// <summary>
    /// Когда отпустили еду
    /// </summary>
    public System.Action<Food> Release;

    #region Grab
    [Header("Grab")]
    public PlayerTriggerCollider triggerCollider;
    /// <summary>
    /// По каким слоям выпускаем еду, где предел для raycast по отпусканию схваченного
    /// </summary>
    public LayerMask releaseRaycastMask;
    /// <summary>
    /// Костыль
    /// </summary>
    [ColorBackground(ColorBackground.ColorType.ModelDependent)]
    public Transform mouth;
    /// <summary>
    /// Сделать из еды мешок
    /// </summary>
    public bool useBag;
    /// <summary>
    /// Отображает иконку Нести/Выплюнуть
    /// </summary>
    public Image buttonImage;
    /// <summary>
    /// Иконка Нести
    /// </summary>
    public Sprite grabSprite;
    /// <summary>
    /// Иконка Выплюнуть
    /// </summary>
    public Sprite releaseSprite;
    public Food bagingFoot;
    public List<Ability> abilitiesToDeactivate;
    public Food foodInMouth; // Вообще-то это не еда. Но едой должны закончить обработчики события Grab.
    #endregion
    #region Unity Functions
    public override void AbilityStart()
    {
        base.AbilityStart();
        // Registering with the trigger collider is what routes its enter and exit reports to
        // CheckItem and UncheckItem.
        triggerCollider.itemCheckers.Add(this);
    }
    #endregion

    public override void Act()
    {
        base.Act();
        if (foodInMouth == null)
        {
            // Every activator must be a Food here, as CheckItem adds only Food; Last takes the one
            // added most recently.
            IEnumerable<Food> collection = activators.Cast<Food>();
            foodInMouth = collection.Last();
            DestroyManager.Cancel(foodInMouth.gameObject);
            if (useBag && !foodInMouth.isBag)
            {
                bagingFoot = foodInMouth;
                StartCoroutine(MakeBag());
                // Returns early: MakeBag later swaps the item for a bag and calls Act again, so
                // the grab steps below run on the bag.
                return;
            }
            if (Grab != null)
            {
                Grab(foodInMouth);
            }
            foreach (var ability in abilitiesToDeactivate)
            {
                ability.AddDeactivator(this);
            }
            if (foodInMouth.grabPosition != null)
            {
                foodInMouth.transform.Set(mouth, foodInMouth.grabPosition);
            }
            else
            {
                foodInMouth.transform.Set(mouth);
            }
            foodInMouth.SetTrigger(true);
            if (playerAbility)
            {
                buttonImage.sprite = releaseSprite;
            }
        }
        else
        {
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
            }
            RaycastHit rh;
            // The drop casts straight down from the mouth, up to 5 units, against
            // releaseRaycastMask; on a hit the item is placed at the hit point, on a miss it stays
            // where the mouth left it.
            Ray ray = new Ray(mouth.position, Vector3.down);
            if (Physics.Raycast(ray, out rh, 5f, releaseRaycastMask))
            {
                foodInMouth.transform.position = rh.point;
                foodInMouth.transform.eulerAngles = foodInMouth.transform.eulerAngles.Y();
            }
            if (Release != null)
            {
                Release(foodInMouth);
            }
            foodInMouth.SetTrigger(false);
            foodInMouth.transform.SetParent(null);
            foreach (var ability in abilitiesToDeactivate)
            {
                ability.RemoveDeactivator(this);
            }
            foodInMouth = null;
        }
    }
    protected void FixedUpdate()
    {
        // While nothing is held, this ability's deactivations are lifted every physics step; on an
        // ability that does not hold this one, RemoveDeactivator returns false and only rechecks
        // its state.
        if (foodInMouth == null)
        {
            foreach (var ability in abilitiesToDeactivate)
            {
                ability.RemoveDeactivator(this);
            }
        }
        else
        {
            if (foodInMouth.grabPosition != null)
            {
                foodInMouth.transform.Set(mouth, foodInMouth.grabPosition);
            }
            else
            {
                foodInMouth.transform.Set(mouth);
            }
        }
    }
    private void OnDestroyFood(Food food)
    {
        UncheckItem(food.gameObject);
    }
    #region IItemChecker
    public void CheckItem(GameObject item)
    {
        Food food = Food.Check(item);
        if (food != null)
        {
            Animal otherAnimal = item.GetComponent<Animal>();
            if (otherAnimal != null) // Ну баг там всякий с юнити...
            {
                // Another animal can be carried only if it is on a different side and has either
                // no Health ability or health at zero or below.
                Health otherHealth = otherAnimal.GetAbility<Health>();
                if ((otherHealth != null && otherHealth.Value > 0f) || otherAnimal.side == animal.side)
                    return;
            }
            // Example: an animal of size 2 at z scale 1.5 accepts food up to size 3.
            if (food.size <= animal.size * animal.animalTransform.localScale.z)
            {
                AddActivator(food);
                // The subscription lets a destroyed food call UncheckItem on itself through
                // OnDestroyFood.
                food.Destroyed += OnDestroyFood;
            }
        }
    }
    public void UncheckItem(GameObject item)
    {
        // The held item leaving the trigger is ignored, since it travels with the mouth; any other
        // item is removed from the activators.
        if (foodInMouth == null || !this.foodInMouth.gameObject.Equals(item))
        {
            Food food = Food.Check(item);
            // Unsubscribing and resetting the icon happen only when the food really was an
            // activator.
            if (food != null && RemoveActivator(food))
            {
                food.Destroyed -= OnDestroyFood;
                if (playerAbility)
                {
                    buttonImage.sprite = grabSprite;
                }
                if (food == foodInMouth) // Фолбек
                {
                    foodInMouth = null;
                }
            }
            // Whenever nothing is held afterwards, the listed abilities are released.
            if (foodInMouth == null)
            {
                foreach (var ability in abilitiesToDeactivate)
                {
                    ability.RemoveDeactivator(this);
                }
            }
        }      
    }
    #endregion
    private IEnumerator MakeBag()
    {
        // Blocks movement on the player's ability, taken from Player.Instance rather than this
        // animal, for the length of the conversion.
        Player.Instance.GetAbility<BaseMoveAbility>().AddDeactivator(this);
        
        UIController.Instance.FadeTo(Color.black, 1f);
        UIController.Instance.ShowProgressBar(grabSprite, 0f, 1f, 1.2f, true);
        yield return new WaitForSeconds(1.5f);
        UIController.Instance.FadeTo(Color.clear, 1f);

        var foodBag = Instantiate(GamePrefabs.Prefabs.FoodBag, animal.transform.position, Quaternion.identity);
        var bagFood = foodBag.GetComponent<Food>();
        bagFood.size = bagingFoot.size;
        bagFood.isBag = true;
        // Reporting the old food as leaving and the bag as entering goes through UncheckItem and
        // CheckItem, so the activator list swaps the old item for the bag.
        triggerCollider.OnTriggerExit(bagingFoot.GetComponent<Collider>());
        foodBag.tag = "food";
        if (playerAbility)
        {
            buttonImage.sprite = releaseSprite;
        }
        Destroy(bagingFoot);
        // The old item is moved far out of the scene.
        bagingFoot.transform.position = new Vector3(999, 999, 999);
        triggerCollider.OnTriggerEnter(bagFood.GetComponent<Collider>());
        // Cleared so the following Act takes the grab branch; the bag is now the last activator
        // and already a bag, so it is grabbed rather than bagged again.
        foodInMouth = null;
        Act();
        Player.Instance.GetAbility<BaseMoveAbility>().RemoveDeactivator(this);
    }
}
