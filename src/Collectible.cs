/*
 * A spawned pickup that holds its type; PickupCollectible destroys its object.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public CollectibleType collectibleType;

    public void PickupCollectible()
    {
        Destroy(gameObject);
    }
}
