/*
 * Runs a shop panel for one customization ability. It builds one shop card per skin, tracks which
 * skins are bought and which one is selected, buys skins through the game manager, and applies the
 * chosen skin to the player's ability and to the preview mannequins of the other shop items.
 * Initialize must run first: it binds the ability by type name, can replace the skin list from a
 * cloud sheet, restores purchase state from PlayerPrefs, and clones the template card. In the
 * normal UI each skin has its own card, while the alternative UI reuses the template card to show
 * whichever skin is being browsed. selectedSkin and the skins' bought flags are the state that the
 * other methods read and write.
 */
using GameCore;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkinsShop : ShopPanel
{
    /// <summary>
    /// Filled on first use by the Instance getter; Initialize overwrites it with a shop that has
    /// mainShop set.
    /// </summary>
    private static SkinsShop instance;

    [Header("Подгружать значения из облака (лист по имени gameObject'а")]
    public bool useCloudData = false;
    public bool mainShop;

    [Header("Item button")]
    public bool changeButton;
    public Sprite selectedSprite;
    public Sprite defaultSprite;
    public Vector2 selectesScale;
    public Color selectedColor;
    public Color defaultColor;

    /// <summary>
    /// Full type name of the assigned ability, written by OnValidate in the editor. At runtime
    /// FindCustomize matches this name so that customize points at the player's own ability
    /// component.
    /// </summary>
    [HideInInspector]
    public string customizeName;
    public CustomizeAbillity customize;
    public SkinShopItem templateSkin;
    public List<ShopItem> otherItems;
    public List<CustomizeAbillity> otherCustomizeAbillities;

    /// <summary>
    /// Indexed in parallel with skinsItems and with the ability's custom indices. Skin 0 is always
    /// treated as bought.
    /// </summary>
    public Skin[] skins;
    /// <summary>
    /// Index of the applied skin. In the alternative UI it also follows a skin that is only being
    /// browsed and has not been bought.
    /// </summary>
    public int selectedSkin;
    SkinShopItem[] skinsItems;
    /// <summary>
    /// Invoked with selectedSkin at the end of each SetSkin or SelectSkin call.
    /// </summary>
    public Action<int> ChangeSkinEvent;

    /// <summary>
    /// The template card's mannequin ability, which previews the browsed skin in the alternative
    /// UI.
    /// </summary>
    CustomizeAbillity templateCustomizeAbility;

    public static SkinsShop Instance
    {
        get
        {
            if (instance == null)
            {
                // Falls back to any SkinsShop in the scene when no shop has registered itself yet.
                instance = FindObjectOfType<SkinsShop>();
            }
            return instance;
        }
    }

    private void OnValidate()
    {
        if(customize != null)
        {
            customizeName = customize.GetType().FullName;
        }
    }

    public override void Initialize()
    {
        if (!initialized)
        {
            if (mainShop && instance != this)
            {
                instance = this;
            }
            // FindCustomize must come first because both loaders read customize. LoadCloudData
            // runs before LoadPlayerPrefs because it replaces the skins array with new Skin
            // objects, which would drop any bought flags loaded earlier.
            FindCustomize();

            LoadCloudData();
            LoadPlayerPrefs();
            

            Transform skinsContainer = templateSkin.transform.parent;
            templateSkin.Skin = skins[0];
            templateSkin.price = skins[0].price;

            if (templateSkin.mannequin == null)
            {
                Debug.LogError("ShopItem: Mannequin.CreateMannequin for templateSkin");
                Mannequin.CreateMannequin(templateSkin);
            }

            // Searches inactive children too. The ability whose type matches customizeName becomes
            // the mannequin's main one and shows skin 0.
            CustomizeAbillity[] mannequinAbilities = templateSkin.GetComponentsInChildren<CustomizeAbillity>(true);
            foreach (var ability in mannequinAbilities)
            {
                if (ability.GetType().ToString().Equals(customizeName))
                {
                    templateSkin.mannequin.mainCustomize = ability;
                    ability.SetCustom(0);
                }
            }

            templateCustomizeAbility = templateSkin.mannequin.mainCustomize;
        
            skinsItems = new SkinShopItem[skins.Length];
            skinsItems[0] = templateSkin;
            // Starts at 1 because slot 0 is the template itself. In the alternative UI the clones
            // get no parent. Each clone gets its own mannequin, set to preview skin i.
            for (int i = 1; i < skins.Length; i++)
            {
                if(!GameManager.Instance.isAlternativeUI)
                    skinsItems[i] = Instantiate(templateSkin, skinsContainer);
                else
                    skinsItems[i] = Instantiate(templateSkin);

                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].index = i;
                skinsItems[i].Skin = skins[i];
                Mannequin.CreateMannequin(skinsItems[i]);
                skinsItems[i].mannequin.mainCustomize.SetCustom(i);
            }
            // Applies the selection restored from PlayerPrefs.
            SelectSkin(customize.selected);
            // Every ShopItem under the root that is not a skin card counts as an other item whose
            // mannequin should wear the chosen skin.
            otherItems = new List<ShopItem>(transform.root.GetComponentsInChildren<ShopItem>(true));
            otherItems.RemoveAll(o => skinsItems.Contains(o));
            UpdateOtherItems(selectedSkin);

            initialized = true;
        }
    }

    private void LoadCloudData()
    {
        SkinCloudData[] cloudData = null;
        if (useCloudData)
        {
            if(GameManager.balanceSheetId != null) cloudData = CloudManager.ReadSheet<SkinCloudData>(GameManager.balanceSheetId, name);
            if (cloudData != null)
            {
                // The sheet is used only when its row count equals the ability's totalObjects.
                // Otherwise the inspector skins stay and an error is logged.
                if (cloudData.Length == customize.totalObjects)
                {
                    skins = new Skin[cloudData.Length];
                    for (int i = 0; i < cloudData.Length; i++)
                    {
                        skins[i] = new Skin();
                        skins[i].name = cloudData[i].name;
                        skins[i].minValue = cloudData[i].bonusStats;
                        skins[i].maxValue = cloudData[i].maxStats;
                        skins[i].price = cloudData[i].price;
                        skins[i].description = cloudData[i].description;
                    }
                }
                else
                {
                    Debug.LogError($"Количество скинов в абилке {gameObject.name} и в облаке не совпадает! {skins.Length} в магазине и {cloudData.Length} в таблице", customize);
                }
            }
        }
        

    }

    public override void Select(int index)
    {
        SelectSkin(index);
    }

    /// <summary>
    /// Wraps around the ends. With 5 skins, selected 0 and step -1 gives 4, and selected 4 with
    /// step 1 gives 0. It applies the result through SetSkin, which never buys.
    /// </summary>
    public void ChangeSkin(int step)
    {
        int newIndex = selectedSkin + step;
        if(newIndex < 0)
        {
            newIndex = skins.Length - 1;
        }
        else if(newIndex >= skins.Length)
        {
            newIndex = 0;
        }
        SetSkin(newIndex);
    }

    void SetTemplateCustomize(int index)
    {
        // Only the alternative UI fills the single template card with the browsed skin's name,
        // description and index.
        if (GameManager.Instance.isAlternativeUI)
            if (templateCustomizeAbility != null)
            {
                templateSkin.skinName.text = skins[index].name;
                templateSkin.descriptionText.text = skins[index].description;
                templateSkin.index = index;

                // A bought skin shows the state text, and an unbought one shows its price instead.
                if (skins[index].bought)
                {
                    templateSkin.stateText.gameObject.SetActive(true);
                    templateSkin.priceText.gameObject.SetActive(false);
                }
                else
                {
                    templateSkin.stateText.gameObject.SetActive(false);
                    templateSkin.priceText.gameObject.SetActive(true);
                    templateSkin.priceText.text = skins[index].price.ToString();
                }

                templateCustomizeAbility.SetCustom(index);
            }
    }

    /// <summary>
    /// Applies a skin without buying it. A bought skin is applied to the ability, saved and pushed
    /// to the other items. For an unbought skin only the preview changes, plus selectedSkin in the
    /// alternative UI.
    /// </summary>
    public void SetSkin(int index)
    {
        SetTemplateCustomize(index);
        if (skins[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SavePlayerPrefs();
            UpdateOtherItems(selectedSkin);
        }
        else
        {
            if (GameManager.Instance.isAlternativeUI)
                selectedSkin = index;
        }
        
        ChangeSkinEvent?.Invoke(selectedSkin);

        // Every card is reset to "Select" and the default look, then the selected card gets
        // "Selected", along with the selected sprite, scale and colour when changeButton is set.
        if (!GameManager.Instance.isAlternativeUI)
        {
            foreach (SkinShopItem item in skinsItems)
            {
                item.stateText.text = "Select";
                if (changeButton)
                {
                    item.buttonByItem.sprite = defaultSprite;
                    item.buttonByItem.rectTransform.localScale = Vector3.one;
                    item.stateText.color = defaultColor;
                }
            }
            skinsItems[selectedSkin].stateText.text = "Selected";
            if (changeButton)
            {
                skinsItems[selectedSkin].buttonByItem.sprite = selectedSprite;
                skinsItems[selectedSkin].buttonByItem.rectTransform.localScale = selectesScale;
                skinsItems[selectedSkin].stateText.color = selectedColor;
            }
        }
        else
        {
            // In the alternative UI the selected look always goes on slot 0, the template card
            // that SetTemplateCustomize fills with the browsed skin.
            skinsItems[0].stateText.text = "Selected";
            if (changeButton)
            {
                skinsItems[0].buttonByItem.sprite = selectedSprite;
                skinsItems[0].buttonByItem.rectTransform.localScale = selectesScale;
                skinsItems[0].stateText.color = selectedColor;
            }
        }
    }
    /// <summary>
    /// Works like SetSkin, except that it tries to buy an unbought skin first.
    /// </summary>
    public void SelectSkin(int index)
    {

        SetTemplateCustomize(index);
        if (skins[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SavePlayerPrefs();
            UpdateOtherItems(selectedSkin);
        }
        else
        {
            // After a successful purchase the card is marked bought and its price is hidden. The
            // nested SelectSkin call then takes the bought branch to save and update the other
            // items. Because of this, ChangeSkinEvent and the card refresh run inside that call
            // and again after it returns.
            if (BuyCustom(index))
            {
                skinsItems[index].Bought = true;
                skinsItems[index].priceText.gameObject.SetActive(false);
                selectedSkin = index;
                customize.SetCustom(selectedSkin);
                SelectSkin(index);
            }
            else
            {
                // A failed purchase leaves the applied skin alone, except that in the alternative
                // UI selectedSkin follows the index.
                if (GameManager.Instance.isAlternativeUI)
                    selectedSkin = index;
            }
        }
        
        ChangeSkinEvent?.Invoke(selectedSkin);

        if (!GameManager.Instance.isAlternativeUI)
        {
            foreach (SkinShopItem item in skinsItems)
            {
                item.stateText.text = "Select";
                if (changeButton)
                {
                    item.buttonByItem.sprite = defaultSprite;
                    item.buttonByItem.rectTransform.localScale = Vector3.one;
                    item.stateText.color = defaultColor;
                }
            }
            skinsItems[selectedSkin].stateText.text = "Selected";
            if (changeButton)
            {
                skinsItems[selectedSkin].buttonByItem.sprite = selectedSprite;
                skinsItems[selectedSkin].buttonByItem.rectTransform.localScale = selectesScale;
                skinsItems[selectedSkin].stateText.color = selectedColor;
            }
        }
        else
        {
            skinsItems[0].stateText.text = "Selected";
            if (changeButton)
            {
                skinsItems[0].buttonByItem.sprite = selectedSprite;
                skinsItems[0].buttonByItem.rectTransform.localScale = selectesScale;
                skinsItems[0].stateText.color = selectedColor;
            }
        }
    }

    public override void OnOpen()
    {
        // Re-applies the selected skin to the other items each time the panel opens.
        UpdateOtherItems(selectedSkin);
    }

    public override void OnClose()
    {

    }

    private void CheckItems()
    {
        // Asks each other item to refresh its mannequins.
        foreach (var item in otherItems)
        {
            item.CheckMannequins();
        }
    }

    void UpdateOtherItems(int index)
    {
        // The list is built lazily on first use. Each other item gets a mannequin if it has none,
        // and a child component of the same runtime type as customize, inactive ones included, is
        // collected. If none is found the list stays empty, and the search repeats on the next
        // call.
        if (otherCustomizeAbillities == null || otherCustomizeAbillities.Count == 0)
        {
            otherCustomizeAbillities = new List<CustomizeAbillity>();
            foreach (var item in otherItems)
            {
                if (item.mannequin == null)
                {
                    Mannequin.CreateMannequin(item);
                }
                CustomizeAbillity ability = item.mannequin.GetComponentInChildren(customize.GetType(), true) as CustomizeAbillity;
                if (ability)
                {
                    otherCustomizeAbillities.Add(ability);
                }
            }
        }

        foreach (var item in otherCustomizeAbillities)
        {
            item.SetCustom(index);
        }
    }

    /// <summary>
    /// Charges through GameManager.Buy only when the skin is not yet bought. On success it marks
    /// the skin bought, records it as the ability's selected index, shows an ad and logs an
    /// analytics event. Otherwise, including for an already bought skin, it calls the ability's
    /// SetCustom with no argument and returns false.
    /// </summary>
    public virtual bool BuyCustom(int index)
    {
        Skin skin = skins[index];
        if (!skin.bought && GameManager.Instance.Buy(skin.price))
        {
            skin.bought = true;
            customize.selected = index;
            if (AdsManager.Instance)
                AdsManager.Instance.Show("buyitem");
            if (AnalyticsManager.Instance)
                AnalyticsManager.Instance.pSetEventKeyVal("Buy Item", "Skin " + skinsItems[index].name);
            return true;
        }
        else
        {
            customize.SetCustom();
            return false;
        }
    }

    void SavePlayerPrefs()
    {
        // Keys include the ability's type name, so shops for the same ability type share saved
        // state. For example, skin 2 is stored under "Customizable_<type>_2_bought" as 1 or 0.
        PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);

        // Skin 0 is skipped because LoadPlayerPrefs always marks it bought.
        for (int i = 1; i < skins.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", skins[i].bought ? 1 : 0);
        }
    }

    void LoadPlayerPrefs()
    {
        // A missing key reads as 0, so on a first run skin 0 is selected and no other skin is
        // bought.
        customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");
        skins[0].bought = true;

        for (int i = 1; i < skins.Length; i++)
        {
            skins[i].bought = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") == 0 ? false : true;
        }
    }

    void FindCustomize()
    {
        // If no ability matches, customize keeps its inspector reference.
        foreach (Ability ability in Player.Instance.abilities)
        {
            string abilityName = ability.GetType().FullName;
            if (string.Equals(abilityName, customizeName))
            {
                customize = ability as CustomizeAbillity;
                break;
            }
        }
    }
}
