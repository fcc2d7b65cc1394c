/*
 * On Start, fills every spawn position in its array once; after that, each position refills itself
 * after a pickup.
 */
using UnityEngine;

public class CollectibleSpawner : MonoBehaviour
{
    [SerializeField] private CollectibleSpawnPosition[] positions;

    void Start()
    {
        FillPositions();
    }

    void FillPositions()
    {
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i].Fill();
        }
    }
}
