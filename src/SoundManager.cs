/*
 * Central player for pooled AudioSourceObjects, grouped by the layer set on each prefab. Play
 * creates a source, applies the layer's combined mute and registers the source in that layer's
 * set. MuteLayer and ForceMuteLayer store separate per-layer flags and push their OR onto every
 * registered source. A coroutine started in Awake periodically sweeps each layer and returns
 * stopped sources to the pool, while Stop halts and unregisters a single source directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait between full sweeps of all layers.
    /// </summary>
    public float checkPeriod = 3;

    /// <summary>
    /// Sources created by Play that have not yet been swept or stopped, kept per layer.
    /// </summary>
    private Dictionary<int, HashSet<AudioSourceObject>> playingSources = new Dictionary<int, HashSet<AudioSourceObject>>();
    private Dictionary<int, bool> mutedLayers = new Dictionary<int, bool>();
    /// <summary>
    /// Kept apart from mutedLayers so that lifting one kind of mute cannot undo the other.
    /// </summary>
    private Dictionary<int, bool> forceMute = new Dictionary<int, bool>();

    private static SoundManager instance = null;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
            }
            return instance;
        }
    }

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        StartCoroutine(RemoveStoppedSources());
	}

    public void Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
    }

    private void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        // Pausing force-mutes layers 0 and 1. Leaving pause for Playing or MainMenu lifts it.
        if (newState == GameController.GameState.Paused)
        {
            ForceMuteLayer(0, true);
            ForceMuteLayer(1, true);
        }
        else
            if (oldState == GameController.GameState.Paused && newState == GameController.GameState.Playing)
            {
                ForceMuteLayer(0, false);
                ForceMuteLayer(1, false);
            }
            else
                if (oldState == GameController.GameState.Paused && newState == GameController.GameState.MainMenu)
                {
                    ForceMuteLayer(0, false);
                    ForceMuteLayer(1, false);
                }

    }

    /// <summary>
    /// Beallitja hogy a layert be kell-e mutolni vagy sem
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="mute"></param>
    public void MuteLayer(int layer, bool mute)
    {
        //fogjuk alapbol a muteot ha nem lenne force mute
        bool newMute=mute;

        // For example, MuteLayer(0, false) during a pause leaves layer 0 sources muted, because
        // the force flag is still set; they unmute only when ForceMuteLayer(0, false) runs later.
        if (forceMute.ContainsKey(layer))
        {
            //kotelezo gyanusan, ugyhogy dapi OR ket ertek kozott, ha ami elo van forszelve akkor logikus h akkor az elosbb csinaljuk hogy a forcemute, ha nem ez false vagy mutening akkor a mute ertek kell hogy jojjon h fogjuk legyen
            newMute = mute || forceMute[layer];
        }

        //mute layert kianyeri
        HashSet<AudioSourceObject> sources = GetSourcesInLayer(layer); 
        foreach (AudioSourceObject source in sources)
        {
            source.Mute = newMute;
        }

        //tarolja a muolteot
        mutedLayers[layer]=mute;
    }

    public void ForceMuteLayer(int layer, bool mute)
    {
        bool newMute = mute;

        if (mutedLayers.ContainsKey(layer))
        {
            //ez is gyanusan
            newMute = mute || mutedLayers[layer];
        }

        //newMute terteke mehetm minden hangforrasra
        HashSet<AudioSourceObject> sources = GetSourcesInLayer(layer);
        foreach (AudioSourceObject source in sources)
        {
            source.Mute = newMute;
        }

        // Likewise stores only the force flag itself.
        forceMute[layer] = mute;
    }

    public void PlayDelayed(AudioSourceObject audioSourcePrefab, AudioClip audioClip, float volume, bool looping, Vector3 position, float delaySeconds)
    {
        StartCoroutine(PlayAfter(audioSourcePrefab, audioClip, volume, looping, position, delaySeconds));
    }

    IEnumerator PlayAfter(AudioSourceObject audioSourcePrefab, AudioClip audioClip, float volume, bool looping, Vector3 position, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        Play(audioSourcePrefab, audioClip, volume, looping, position);
    }

    public AudioSourceObject Play(AudioSourceObject audioSourcePrefab, AudioClip audioClip, float volume, bool looping, Vector3 position)
    {
        int layer = audioSourcePrefab.layer;
        AudioSourceObject source = ObjectManager.Instance.Create(audioSourcePrefab, position, Quaternion.identity) as AudioSourceObject;
        // Parented under the manager rather than the requester, so the source does not follow the
        // object that asked for it.
        source.transform.parent = transform;

        source.Clip = audioClip;
        source.Loop = looping;
        // Scales the prefab's volume; a prefab volume of 0.6 and a group volume of 0.5 give 0.3.
        source.Volume = source.OriginalVolume * volume;
        
        bool muted = false;
        // The mute state is the player mute OR the force mute; a layer with neither plays.
        mutedLayers.TryGetValue(layer, out muted);
        bool forceMuted = false;
        if (forceMute.TryGetValue(layer, out forceMuted))
        {
            muted = muted || forceMuted;
        }
        source.Mute = muted;

        // Registering the source lets later layer mutes reach it and lets the sweep dispose of it
        // once it stops.
        HashSet<AudioSourceObject> sources = GetSourcesInLayer(layer);
        sources.Add(source);

        source.Play();

        // Returned so that callers can keep looping sources and stop them later.
        return source;
    }

    public void Stop(AudioSourceObject source)
    {

        // Reads source.Clip.name, so the source must still hold a clip.
        DebugIf.Log("Stop: " + source.Clip.name);

        HashSet<AudioSourceObject> set = GetSourcesInLayer(source.layer);

        source.Stop();
        // Only stops and unregisters the source. It is not returned to the pool here, and once it
        // has left its layer set the sweep no longer sees it.
        set.Remove(source);
    }

    /// <summary>
    /// Creates and stores an empty set the first time a layer is requested, so callers never get
    /// null.
    /// </summary>
    private HashSet<AudioSourceObject> GetSourcesInLayer(int layer)
    {
        HashSet<AudioSourceObject> sources;
        if (!playingSources.TryGetValue(layer, out sources))
        {
            playingSources.Add(layer, sources = new HashSet<AudioSourceObject>());
        }
        return sources;
    }

    /// <summary>
    /// Reusable buffers that grow as needed and never shrink, so the sweep allocates only when a
    /// layer or a set grows.
    /// </summary>
    private HashSet<AudioSourceObject>[] sourceArray = new HashSet<AudioSourceObject>[0];
    private List<AudioSourceObject> sourcesToRemove = new List<AudioSourceObject>();
    private AudioSourceObject[] objects = new AudioSourceObject[0];

	private IEnumerator RemoveStoppedSources()
	{
        while (true)
        {
            int layerCount = playingSources.Values.Count;
            if (sourceArray.Length < layerCount)
            {
                System.Array.Resize(ref sourceArray, layerCount);
            }
            // Layer sets are copied to an array because the dictionary must not be enumerated
            // across the yields below; a layer added meanwhile waits for the next pass.
            playingSources.Values.CopyTo(sourceArray, 0);
            for (int i = 0; i < layerCount; i++)
            {
                HashSet<AudioSourceObject> sources = sourceArray[i];

                if (objects.Length < sources.Count)
                {
                    System.Array.Resize(ref objects, sources.Count);
                }

                sources.CopyTo(objects);

                // The buffer may be longer than the set; only its first Count entries are this
                // layer's sources.
                int sourceCount = sources.Count;
                for (int j = 0; j < sourceCount; j++)
                {
                    if (!objects[j].IsPlaying)
                    {
                        sourcesToRemove.Add(objects[j]);
                    }
                }

                // Waits one frame per layer before disposing, which spreads a full sweep across
                // several frames.
                yield return null;

                for (int j = 0; j < sourcesToRemove.Count; j++)
                {
                    ObjectManager.Instance.Dispose(sourcesToRemove[j]);
                    sources.Remove(sourcesToRemove[j]);
                }
                sourcesToRemove.Clear();

                // Clearing the whole buffer drops the references to disposed sources until the
                // next pass.
                for (int j = 0; j < objects.Length; j++)
                {
                    objects[j] = null;
                }
            }

            for (int i = 0; i < sourceArray.Length; i++)
            {
                sourceArray[i] = null;
            }
            yield return new WaitForSeconds(checkPeriod);
        }
	}

}
