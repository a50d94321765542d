/*
 * Adds up the distance the player moves each frame and pushes that distance, kills and allies to
 * the UI every frame; the other tallies are only held here for other code to change.
 */
using UnityEngine;

public class RecordsCounter : MonoBehaviour 
{
	public float meters;
	public int killedAnimals;
	public float killedReward;
	public int allies;
	public int spawnedAnimals;
	private Vector3 prevPlayerPos;

	private static RecordsCounter instance;

	public static RecordsCounter Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<RecordsCounter>();

			return instance;
		}
	}

	private void Start()
	{
		meters = 0;
		killedAnimals = 0;
		allies = 0;

		prevPlayerPos = Player.Instance.transform.position;
	}

	private void Update()
	{
		float dist = Vector3.Distance(Player.Instance.transform.position, prevPlayerPos);
		meters += dist;
		prevPlayerPos = Player.Instance.transform.position;

		// The cast truncates, so 12.9 meters shows as 12.
		UIController.Instance.UpdateRecords((int)meters, killedAnimals, allies);
	}
}
