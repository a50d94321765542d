/// <summary>
/// One row of a skins sheet in the cloud; the sheet's header names these fields.
/// </summary>
public class SkinCloudData
{
	public string name;
	public float bonusStats;
	public float maxStats;
	public int price;
	public string description;
}
