/*
 * Keeps one AudioSource playing. Whenever it stops, Update restarts the ambient clip at
 * AmbientVolume, and StartPlaying replaces the current clip with another at a given or looked-up
 * volume.
 */
using System.Linq;
using UnityEngine;

public class MusicManager : MonoBehaviour
{

	public AudioClip ambient;
	public float AmbientVolume = .5f;
	public float NonAmbientVolume = 1f;

    [System.Serializable]
    public class VolumeException
    {
        public AudioClip clip;
        public float volume;
    }
    public VolumeException[] volumeExceptions;

    private AudioSource audioSrc;

	void Start ()
    {
		audioSrc = GetComponent<AudioSource>();
	}
	
	void Update ()
    {
		// If the source isn't set to loop, a clip started through StartPlaying plays once and the
		// ambient clip then takes over.
		if (!audioSrc.isPlaying)
            StartPlaying(ambient, AmbientVolume);
	}

    public void StartPlaying(AudioClip clip)
    {
        // Exceptions are matched by clip name and the first match wins; with no match the volume
        // is NonAmbientVolume.
        var volume
            = volumeExceptions.FirstOrDefault(e => e.clip.name == clip.name)?.volume
            ?? NonAmbientVolume;

        StartPlaying(clip, volume);
    }

    public void StartPlaying(AudioClip clip, float volume)
    {
        audioSrc.Stop();

        audioSrc.clip = clip;
        audioSrc.volume = volume;

        audioSrc.Play();
    }
}
