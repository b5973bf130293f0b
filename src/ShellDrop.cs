/*
 * Plays a random clip and spawns a hit effect when the object collides, keeping its audio volume
 * in step with the audio manager. The volume is applied on enable and again on every
 * ON_VOLUME_CHANGED event until disable removes the listener. Pitch follows the time scale,
 * floored at 0.5.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class ShellDrop : MonoBehaviour, EventListener {
	
	AudioSource audiosource;
	public GameObject ParticleHit;
	public AudioClip[] Sounds;
	
	void Awake()
    {
		// The source is kept only if clips exist at Awake; otherwise it stays null and every audio
		// step below is skipped.
		if (GetComponent<AudioSource>() != null && Sounds!=null && Sounds.Length>0)
			audiosource = GetComponent<AudioSource>();
	}

    private void OnEnable()
    {
        RegisterEvent();
    }

    private void OnDisable()
    {
        UnRegisterEvent();
    }

    public void RegisterEvent()
    {
        AudioSourcesVolume();

        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
    }

    void AudioSourcesVolume()
    {
        float volume = AudioManager.instance.GetSourcesVolume();

        if (audiosource != null)
            audiosource.volume = volume;
    }

    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
    }

    void Update()
    {
		if (audiosource!=null && Sounds!=null && Sounds.Length>0)
		{
			audiosource.pitch=Time.timeScale;
			// Example: at time scale 0.2 the pitch becomes 0.5; at time scale 1 it stays 1.
			if (audiosource.pitch <0.5f)
				audiosource.pitch =0.5f;
		}
	}
	
	void OnCollisionEnter(Collision collision)
    {
        if (audiosource != null && Sounds != null && Sounds.Length > 0)
            audiosource.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);

        if (ParticleHit)
        {
			GameObject instance = Object.Instantiate(ParticleHit, transform.position, transform.rotation);
			// The spawned effect is destroyed 3 seconds after it is created.
			Destroy(instance,3f);
		}
	}
}
