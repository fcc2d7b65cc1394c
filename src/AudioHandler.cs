/*
 * Plays the game's sounds through a single AudioSource: each Play method passes its own serialized
 * clip to PlayOneShot, so sounds started close together overlap instead of cutting each other off.
 * Other scripts reach it through the static Instance, which Awake sets, so Instance is null until
 * a handler has awoken and afterwards refers to the latest one.
 */
using UnityEngine;

/// <summary>
/// Singleton that plays every game sound through one AudioSource. The last instance to awake wins.
/// </summary>
public class AudioHandler : MonoBehaviour
{
    public static AudioHandler Instance;

    [SerializeField] private AudioSource audioSource;

    [SerializeField] private AudioClip timeUp;
    [SerializeField] private AudioClip footsteps;
    [SerializeField] private AudioClip bump;
    [SerializeField] private AudioClip fumble;
    [SerializeField] private AudioClip pickUp;
    [SerializeField] private AudioClip itemDropped;
    [SerializeField] private AudioClip comboUp;
    [SerializeField] private AudioClip losingPoints;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayTimeUp()
    {
        audioSource.PlayOneShot(timeUp);
    }

    public void PlayFootsteps()
    {
        audioSource.PlayOneShot(footsteps);
    }

    public void PlayBump()
    {
        audioSource.PlayOneShot(bump);
    }

    public void PlayFumble()
    {
        audioSource.PlayOneShot(fumble);
    }

    public void PlayPickUp()
    {
        audioSource.PlayOneShot(pickUp);
    }

    public void PlayItemDropped()
    {
        audioSource.PlayOneShot(itemDropped);
    }

    public void PlayComboUp()
    {
        audioSource.PlayOneShot(comboUp);
    }

    public void PlayLosingPoints()
    {
        audioSource.PlayOneShot(losingPoints);
    }
}
