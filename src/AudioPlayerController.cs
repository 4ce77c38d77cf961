using UnityEngine;


public class AudioPlayerController : MonoBehaviour
{	

    /// <summary>
    /// Every call fans out to all these players. A player with no group of that name plays nothing.
    /// </summary>
    public AudioClipPlayer[] audioPlayers;

    /// <summary>
    /// Ez eléggé fura kicsit vszeg, de mivel az emittereken átlagosan 2-3 hangplayer van rakva, így ez
    /// nehezen karbantartható meghívások lennének különben
    /// ez csak a clipper egy réteges, hogy a sima PlaySound-al is mehessen ugyanez
    /// a waittime hozzáadva, hogy lehessen azonnal, alapból a startban kezdeni majd később egy adott id-vel
    /// </summary>
    /// <param name="name"></param>
    public void PlaySounds(string name, float waitTime = 0)
    {
        for(int i = 0; i < audioPlayers.Length; i++)
        {
            audioPlayers[i].PlaySound(name, false, waitTime);
        }
    }

    /// <summary>
    /// ezt is, csak megadva, hogy loon van, mert amúgy nem :)
    /// </summary>
    /// <param name="name"></param>
    public void PlayLoopingSounds(string name = "loop")
    {
        // Each player keeps its own looping source for the name, so stopping must also go through
        // all of them.
        for (int i = 0; i < audioPlayers.Length; i++)
        {
            audioPlayers[i].PlayLoopingSound(name);
        }
    }

    /// <summary>
    /// És ez is ugyanez, csak megadva, hogy loop, mert amúgy nem :) -ezt már nem kell func-nal csinálni
    /// </summary>
    /// <param name="name"></param>
    public void StopLoopingSounds(string name = "loop")
    {
        for (int i = 0; i < audioPlayers.Length; i++)
        {
            audioPlayers[i].StopLoopingSound(name);
        }
    }
  
    //ugyan ez loop nelkul
    public void PlayAnimationSounds(string name="drag")
    {
        for (int i = 0; i < audioPlayers.Length; i++)
        {
            audioPlayers[i].PlaySound(name, false, 0);
        }
    }

}
