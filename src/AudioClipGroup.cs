/*
 * Holds a named set of clips with a shared volume and picks one at random per request. It
 * remembers the last pick so that the next pick can skip it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioClipGroup
{

    public string name;
    [Range(0, 1)] public float volume = 1;

    public AudioClip[] clips;
    private AudioClip previouslyPlayedClip;

    /// <summary>
    /// Scratch list that each RandomClip call clears and refills instead of allocating a new one.
    /// </summary>
    List<AudioClip> candidatesListReuse = new List<AudioClip>();


    /// <summary>
    /// Avoids playing the same clip twice in a row when there are several different ones. Null
    /// entries stay candidates.
    /// </summary>
    public AudioClip RandomClip()
    {
        if (clips.Length > 1)
        {
            candidatesListReuse.Clear();
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i] == null || clips[i] != previouslyPlayedClip)
                {
                    candidatesListReuse.Add(clips[i]);
                }
            }
            // The list is empty only when every entry is the same non-null clip as the last pick,
            // for example {A, A} after A; A is then returned again.
            if (candidatesListReuse.Count == 0)
            {
                candidatesListReuse.Add(previouslyPlayedClip);
            }
            AudioClip clip = candidatesListReuse[UnityEngine.Random.Range(0, candidatesListReuse.Count)];
            previouslyPlayedClip = clip;
            return clip;
        }
        else
        {
            // Reached when there is exactly one entry. The array must hold at least one entry,
            // because clips[0] is read without a guard.
            previouslyPlayedClip = clips[0];
            return clips[0];
        }
    }

}
