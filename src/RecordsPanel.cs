/*
 * Shows a run's distance, defeat count and ally count, plus an optional reward, in four UI Text
 * labels assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordsPanel : MonoBehaviour {

	public Text distanceText;
	public Text killedText;
	public Text spawnedText;
	public Text rewardText;

	/// <summary>
	/// Leaves rewardText as it was, so an earlier reward stays on screen.
	/// </summary>
	public void Set(int meters, int killedAnimals, int spawnedAnimals) {
		distanceText.text = meters + " meters";
		killedText.text = killedAnimals + " defeat";
		spawnedText.text = spawnedAnimals + " allies";
	}

	/// <summary>
	/// Writes the reward first, then reuses the three-value overload for the other labels.
	/// </summary>
	public void Set(int meters, int killedAnimals, int spawnedAnimals, int reward) {
		rewardText.text = reward.ToString ();
		Set (meters, killedAnimals, spawnedAnimals);
	}
}
