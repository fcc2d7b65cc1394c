/*
 * Checks whether a dropped item's type exactly matches one in this basket's list. On a match it
 * starts the particle effect, unless that effect is already playing.
 */
using UnityEngine;

public class Basket : MonoBehaviour
{
    public CollectibleType[] collectibleType;
    [SerializeField] private ParticleSystem particles;

    public bool VerifyType(CollectibleType _type)
    {
        for (int i = 0; i < collectibleType.Length; i++)
        {
            if(_type == collectibleType[i])
            {
                if (!particles.isPlaying)
                {
                    particles.Play();
                }
                return true;
            }
        }

        return false;
    }
}
