/*
 * An item shown as carried, with its type and the points it scores when dropped.
 */
using UnityEngine;

public class CollectibleSprites : MonoBehaviour
{
    public CollectibleType collectibleType;
    public int score = 1;
}
