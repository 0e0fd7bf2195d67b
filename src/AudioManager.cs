/*
 * Plays sound effects through one AudioSource on this object, reached through a static instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance { get; private set; }

    private void Start()
    {
        instance = this;
    }

    public void Reproduce(AudioClip clip)
    {
        // A new clip replaces the current one, so starting a sound cuts off any sound still
        // playing.
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
    }
}
