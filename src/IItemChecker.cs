using UnityEngine;

/// <summary>
/// Gets the objects entering and leaving a PlayerTriggerCollider.
/// </summary>
public interface IItemChecker
{
	void CheckItem(GameObject item);
	void UncheckItem(GameObject item);
}
