using UnityEngine;

/// <summary>
/// Shows one of the models and hides the others.
/// </summary>
public class CustomizeModelAbility : CustomizeAbillity
{
	public GameObject[] gameObjects;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		totalObjects = gameObjects.Length;
	}

	protected override void Set()
	{
		for (int i = 0; i < gameObjects.Length; i++)
		{
			gameObjects[i].SetActive(i == selected);
		}
	}
}
