/*
 * Pooled wrapper around the required AudioSource that exposes its clip, loop, volume and mute. It
 * records the prefab's volume so that SoundManager can scale it on each play.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourceObject : PooledObject
{

    public int layer;

    private AudioSource source;
	
	public AudioClip Clip
	{
		get { return source.clip; }
		set { source.clip = value; }
	}
	
	public bool Loop
	{
		get { return source.loop; }
		set { source.loop = value; }
	}
	
	public bool IsPlaying
	{
		get { return source.isPlaying; }
	}
	
	public bool Mute
	{
		set { source.mute = value; }
	}
	
	public float Volume
	{
		get { return source.volume; }
		set { source.volume = value; }
	}

    // a prefabon meghatarozott hangero
    private float originalVolume;

    public float OriginalVolume
    {
        get { return originalVolume; }
    }

	public void Awake()
	{
	    source = GetComponent<AudioSource>();
	    // Turned off so that a pooled instance stays silent until Play is called.
	    source.playOnAwake = false;

        // Read before anything changes Volume; SoundManager multiplies it by the group volume, so
        // 0.8 times 0.5 gives 0.4.
        originalVolume = source.volume;
	}
	
	public void Play()
	{
		source.Play();
	}
	
	public void Stop()
	{
        source.Stop();
	}
    
}
