/*
 * Publishes itself as Instance and plays clips one-shot through the AudioSource on its own object.
 * That AudioSource is fetched in Awake, so it must be added before Awake runs.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip BonusLetterCollect;
    public AudioClip CollectOfflineCash;
    public AudioClip BuyUpgrade;
    public AudioClip FailedUpgrade;
    public AudioClip ClickSound;

    AudioSource source;

    void Awake()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }
}
