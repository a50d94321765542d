using UnityEngine;

/// <summary>
/// An item of a shop panel, previewed on a mannequin.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public Mannequin mannequin;

	/// <summary>
	/// Gives the item a mannequin when it has none.
	/// </summary>
	public void CheckMannequins()
	{
		Mannequin.CreateMannequin(this);
	}
}
