/*
 * Plays a clip on an AudioSource of this object, reusing an idle source or adding a new one, and
 * returns the source so the caller can stop or change it.
 */
using UnityEngine;

/// <summary>Plays clips on the persistent root, reusing an AudioSource that has stopped.</summary>
public class GameSoundManager : MonoBehaviour
{
    public AudioSource F_PlayNewAudioClip(AudioClip clip, bool loop)
    {
        AudioSource source = null;
        // The loop keeps the last idle source it finds. If every source is playing, a new one is
        // added.
        foreach (AudioSource s in GetComponents<AudioSource>())
        {
            if (!s.isPlaying)
            {
                source = s;
            }
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = 1f;
        source.Play();
        return source;
    }
}
