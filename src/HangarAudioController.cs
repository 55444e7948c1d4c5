/*
 * Plays looped hangar music: Awake adds an AudioSource for the clip at 0.9 volume and starts it
 * right away. makeAudio and makeAudioLooped each add a new AudioSource to this GameObject, so
 * every call adds another component.
 */
using UnityEngine;

public class HangarAudioController : MonoBehaviour {

	//clips
	public AudioClip clipMusicHangar;

	//audioSource
	private AudioSource audioMusicHangar;

	//volume
	private float vol_MusicHangar = 0.9f;
	
	//Awake is called when the script instance is being loaded.
	void Awake()
	{
		createSoundAudio();

		audioMusicHangar.Play();
	}

	private void createSoundAudio()
	{
		//hangar music
		audioMusicHangar = makeAudioLooped(clipMusicHangar, 1.0f * vol_MusicHangar);
	}

	/// <summary>
	/// Same as makeAudioLooped except the clip plays once.
	/// </summary>
	public AudioSource makeAudio (AudioClip clip, float vol)
	{
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		audio.clip = clip;
		audio.loop = false;
		audio.playOnAwake = true;
		audio.volume = vol;
		return audio;
	}
	
	public AudioSource makeAudioLooped(AudioClip clip, float vol)
	{
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		audio.clip = clip;
		audio.loop = true;
		audio.playOnAwake = true;
		audio.volume = vol;
		return audio;
	}

}
