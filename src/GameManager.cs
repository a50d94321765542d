using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the project settings, the coins and the info line.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Id of the sheet the balance data is read from (settings.cloudId).
	/// </summary>
	public static string balanceSheetId;

	public GameManagerSettings settings;
	public bool isAlternativeUI;
	public Text infoText;

	private static GameManager instance;

	public static GameManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<GameManager>();
			return instance;
		}
	}

	public bool IsAngryAnimal
	{
		get { return settings.isAngryAnimal; }
	}

	private void Awake()
	{
		instance = this;
		balanceSheetId = settings.cloudId;
	}

	public void ShowInfo(string message)
	{
		infoText.text = message;
	}

	/// <summary>
	/// Takes price from the coins kept in PlayerPrefs when they cover it.
	/// </summary>
	public bool Buy(int price)
	{
		int coins = PlayerPrefs.GetInt("coins");
		if (coins < price)
			return false;
		PlayerPrefs.SetInt("coins", coins - price);
		return true;
	}
}
