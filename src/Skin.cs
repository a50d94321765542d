using System;

/// <summary>
/// One skin of a shop: name, stat range, price, description and whether it is owned.
/// </summary>
[Serializable]
public class Skin
{
	public string name;
	public float minValue;
	public float maxValue;
	public int price;
	public string description;
	public bool bought;
}
