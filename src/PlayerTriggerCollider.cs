/*
 * Tracks the game objects currently inside this trigger and passes each enter and exit to every
 * registered IItemChecker. AddItemChecker skips duplicates and RemoveItemChecker drops a checker.
 * When recheckObjects is set at Awake, a coroutine calls RecheckItems every recheckTime seconds,
 * which runs CheckItem again on each tracked object and prunes destroyed ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
    public List<GameObject> collidedObjects;

    public bool recheckObjects;

    public float recheckTime = 2f;

    public List<IItemChecker> itemCheckers;

    Coroutine mainCoroutine;

    private void Awake()
	{
        if (itemCheckers == null)
		    itemCheckers = new List<IItemChecker>();

        // recheckObjects is read only here to start the timer, so setting it later starts nothing;
        // clearing it ends the loop after its current wait.
        if (recheckObjects)
            mainCoroutine = StartCoroutine(this.TimedCoroutine());
    }

    public List<IItemChecker> GetCheckers()
	{
        return itemCheckers;
	}

    public void AddItemChecker(IItemChecker checker)
	{
        if (itemCheckers == null)
            itemCheckers = new List<IItemChecker>();

        if (!itemCheckers.Contains(checker))
            itemCheckers.Add(checker);
    }

    public void RemoveItemChecker(IItemChecker checker)
	{
        itemCheckers.Remove(checker);
    }

    public void OnTriggerEnter(Collider col)
    {
        // The Contains check keeps a single entry per object even if it enters again before
        // leaving.
        if(!collidedObjects.Contains(col.gameObject))
            collidedObjects.Add(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
		{
            itemCheckers[i].CheckItem(col.gameObject);
        }
    }

    public void OnTriggerExit(Collider col)
	{
        collidedObjects.Remove(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].UncheckItem(col.gameObject);
        }
    }

    public void RecheckItems()
    {
        // With no tracked objects or no checkers there is nothing to re-run, so it returns early.
        if (collidedObjects.Count == 0 || itemCheckers.Count == 0)
            return;

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            for (int j = 0; j < collidedObjects.Count; j++)
            {
                // Destroyed Unity objects compare equal to null, so they are removed here, during
                // the first checker's pass.
                if (collidedObjects[j] == null)
                {
                    // RemoveAt shifts the list left, so j steps back to the element that moved in.
                    collidedObjects.RemoveAt(j);
                    j--;
                    continue;
                }

                itemCheckers[i].CheckItem(collidedObjects[j].gameObject);
            }
        }
    }

    IEnumerator TimedCoroutine()
    {
        while (recheckObjects)
        {
            yield return new WaitForSeconds(recheckTime);

            this.RecheckItems();
        }
    }
}
