using UnityEngine;

/// <summary>
/// Prefabs the abilities spawn at run time.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
	public static GamePrefabs Prefabs { get; private set; }

	public GameObject childGrowUpParticles;
	/// <summary>
	/// A bag with a Food and a Collider that grabbed food turns into.
	/// </summary>
	public GameObject FoodBag;
	public Bot[] allies;
	public GameObject[] bloodParticles;
	public bool useBlood;

	private void Awake()
	{
		Prefabs = this;
	}
}
