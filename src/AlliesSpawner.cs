/*
 * Holds spawn settings: a count, the owning Animal and a progress value.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlliesSpawner : MonoBehaviour
{
    public int spawnCount = 1;

    public Animal parentAnimal;
    public float currentProgress;
}
