/*
 * One slot that holds a spawned collectible. Fill creates a random prefab from the factory at this
 * slot and marks the slot occupied. PickUp destroys the held item, marks the slot free and fills
 * it again after spawnDelay seconds. Pickup reads free and GetCollectible before it calls PickUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectibleSpawnPosition : MonoBehaviour
{
    public bool free;
    public float spawnDelay = 1f;
    public Collectible heldCollectible;


    public void PickUp()
    {
        if (!free)
        {
            free = true;
            heldCollectible.PickupCollectible();
            StartCoroutine(FillDelayed());
        }
    }

    IEnumerator FillDelayed()
    {
        yield return new WaitForSeconds(spawnDelay);
        Fill();
    }

    public void Fill()
    {
        free = false;
        GameObject collectible = Instantiate(CollectibleSpriteFactory.Instance.GetRandomCollectible());
        collectible.transform.parent = transform;
        collectible.transform.position = transform.position;
        heldCollectible = collectible.GetComponent<Collectible>();
    }

    internal Collectible GetCollectible()
    {
        return heldCollectible;
    }
}
