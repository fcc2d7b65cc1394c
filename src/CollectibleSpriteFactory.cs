/*
 * A singleton that serves two sets of prefabs: weighted random spawn prefabs for spawn positions,
 * and, looked up by type, the carried sprite objects players hold. Awake builds a pool in which
 * each prefab appears spawnRate times, so each prefab is picked in proportion to its weight.
 * Instance is set in Awake, which runs before any Start, and spawners first call in from Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectibleSpriteFactory : MonoBehaviour
{
    [SerializeField] private GameObject[] sprites;

    [SerializeField] private SpawnRate[] collectibles;

    [HideInInspector] public List<GameObject> collectiblesRandomList;


    public static CollectibleSpriteFactory Instance;

    private void Awake()
    {
        Instance = this;
        GenerateCollectibles();
    }


    public CollectibleSprites GetCollectibleSprites(CollectibleType type, Vector3 position)
    {
        GameObject newSprite = Instantiate(FindSpriteByType(type));
        newSprite.transform.position = position;
        return newSprite.GetComponent<CollectibleSprites>();

    }

    /// <summary>
    /// The first sprite with a matching type wins; null is returned when no sprite has the type.
    /// </summary>
    GameObject FindSpriteByType(CollectibleType type)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].GetComponent<CollectibleSprites>().collectibleType == type)
            {
                return sprites[i];
            }
        }

        return null;
    }

    public void GenerateCollectibles()
    {
        for (int i = 0; i < collectibles.Length; i++)
        {
            for(int j = 0; j < collectibles[i].spawnRate; j++)
            {
                collectiblesRandomList.Add(collectibles[i].collectible);
            }
        }
    }

    public GameObject GetRandomCollectible()
    {
        // Example: rates 3 and 1 make a 4-entry list, so the first prefab is picked 3 times in 4.
        // The int overload of Random.Range never returns Count.
        return collectiblesRandomList[Random.Range(0, collectiblesRandomList.Count)];
    }
}
