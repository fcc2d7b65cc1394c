/*
 * One combo level: its score factor and how many seconds it lasts.
 */
using UnityEngine;

[System.Serializable]
public struct Multiplier
{
    public float multiplier;
    public float duration;
}
