using UnityEngine.UI;

/// <summary>
/// One skin of the skins shop: its name, description, price and state texts, and its button.
/// </summary>
public class SkinShopItem : ShopItem
{
	public int price;
	public int index;
	public Text skinName;
	public Text descriptionText;
	public Text priceText;
	public Text stateText;
	public Image buttonByItem;

	Skin skin;

	/// <summary>
	/// The skin shown: its name, description and price go to the texts.
	/// </summary>
	public Skin Skin
	{
		get { return skin; }
		set
		{
			skin = value;
			price = value.price;
			skinName.text = value.name;
			descriptionText.text = value.description;
			priceText.text = value.price.ToString();
			Bought = value.bought;
		}
	}

	/// <summary>
	/// An owned skin hides its price.
	/// </summary>
	public bool Bought
	{
		get { return !priceText.gameObject.activeSelf; }
		set { priceText.gameObject.SetActive(!value); }
	}
}
