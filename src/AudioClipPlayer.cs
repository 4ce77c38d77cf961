/*
 * Plays sounds by name for one object. Each name resolves to an AudioClipGroup, and its random
 * clip, its volume and this object's position are handed to SoundManager, which creates and tracks
 * the actual source. One-shot sounds are fire-and-forget, while looping ones are kept per name so
 * that a later stop call can find and halt them.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioClipPlayer : MonoBehaviour
{

    public AudioSourceObject audioSourcePrefab;
    public AudioClipGroup[] audioClipGroups;

    /// <summary>
    /// Holds at most one looping source per sound name; an entry lives from PlayLoopingSound until
    /// StopLoopingSound.
    /// </summary>
    private Dictionary<string, AudioSourceObject> loopingSounds = new Dictionary<string, AudioSourceObject>();

    public bool CanPlaySound(string soundName)
    {
        AudioClipGroup group = GetGroupForName(soundName);
        if (group == null)
        {
            return false;
        }

        return true;
    }

    public void PlaySound(string audioClipName, bool looping = false, float waitTime = 0f)
    {

        if (audioSourcePrefab == null)
        {
            DebugIf.LogError("Hiányzó audioSourcePrefab: " + gameObject.transform.parent.parent.name);
        }

        AudioClipGroup group = GetGroupForName(audioClipName);

        if (group != null)
        {
            // A zero or negative wait plays at once. A positive wait defers creation through a
            // SoundManager coroutine, but the clip and the position are still fixed at call time.
            if (waitTime <= 0)
            {
                SoundManager.Instance.Play(audioSourcePrefab, group.RandomClip(), group.volume, looping, transform.position);
            }
            else
            {
                // kesleltetett hang visszajatszva
                SoundManager.Instance.PlayDelayed(audioSourcePrefab, group.RandomClip(), group.volume, looping, transform.position, waitTime);
            }
        }
    }

    public void PlayLoopingSound(string audioClipName)
    {

        AudioClipGroup group = GetGroupForName(audioClipName);

        if (group != null)
        {
            AudioSourceObject sourceObject;

            // A repeated call for a name that is already looping starts no second source; it only
            // moves the existing one to this object's position.
            if (!loopingSounds.TryGetValue(audioClipName, out sourceObject))
            {
                loopingSounds.Add(audioClipName, sourceObject = SoundManager.Instance.Play(audioSourcePrefab, group.RandomClip(), group.volume, true, transform.position));
            }
            else //ha ez egy loopos play es volt rajta elotte hangjatszas, akkor alapbol a hordoz postion-jat fogjuk hasznalni
            {
                //hogyoozzuk a hordozo poziciojat a helyhez
                sourceObject.transform.position = transform.position;
            }
        }
    }

    public void StopLoopingSound(string audioClipName)
    {
        AudioSourceObject sourceObject;

        if (loopingSounds.TryGetValue(audioClipName, out sourceObject) && sourceObject!=null)
        {
            sourceObject.Stop();
        }
        // The entry is dropped even when its source is already null, so the next PlayLoopingSound
        // for that name creates a new source.
        loopingSounds.Remove(audioClipName);
    }

    /// <summary>
    /// Linear search that returns the first group whose name matches exactly, or null when none
    /// does.
    /// </summary>
    AudioClipGroup GetGroupForName(string clipName)
    {
        for (int i = 0; i < audioClipGroups.Length; i++)
        {
            AudioClipGroup group = audioClipGroups[i];
            if (group.name == clipName)
            {
                return group;
            }
        }
        return null;
    }
}
