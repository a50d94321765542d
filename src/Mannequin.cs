using UnityEngine;

/// <summary>
/// The preview model of a shop item: copies of the player's customize abilities, which the shop
/// sets to show a skin. The copies are never woken as abilities.
/// </summary>
public class Mannequin : MonoBehaviour
{
	/// <summary>
	/// The customization this mannequin previews.
	/// </summary>
	public CustomizeAbillity mainCustomize;

	/// <summary>
	/// Gives an item without a mannequin a "Mannequin" child holding copies of the player's
	/// customize abilities; an item that has one keeps it.
	/// </summary>
	public static Mannequin CreateMannequin(ShopItem item)
	{
		if (item.mannequin == null)
		{
			Mannequin mannequin = new GameObject("Mannequin").AddComponent<Mannequin>();
			mannequin.transform.Set(item.transform);
			foreach (CustomizeAbillity ability in Player.Instance.GetAbilities<CustomizeAbillity>())
			{
				CustomizeAbillity copy = Instantiate(ability, mannequin.transform);
				// A preview applies whatever holds the player's own ability off.
				copy.deactivators.Clear();
				if (mannequin.mainCustomize == null)
				{
					mannequin.mainCustomize = copy;
				}
			}
			item.mannequin = mannequin;
		}
		return item.mannequin;
	}
}
