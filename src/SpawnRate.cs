/*
 * Pairs a spawnable prefab with its integer weight in the random pool.
 */
using UnityEngine;

[System.Serializable]
public struct SpawnRate
{
    public GameObject collectible;
    public int spawnRate;
}
