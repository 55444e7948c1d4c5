/*
 * Plays the game's music and sound effects from one shared instance. At startup it gives each
 * sound effect its own AudioSource, with several pitch-shifted copies of some clips, and the play
 * methods restart one of those sources, sometimes picked at random. Music sources are created on
 * demand. playMusicLevel starts the looping level track, while switchMusicBoss and switchMusicWin
 * create the next looping track and pass both tracks to a coroutine that fades one out and the
 * other in. All sources are components on this GameObject, so Awake must have run before any play
 * method is called.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour
{
	/// <summary>
	/// Set by the first AudioController to wake; any later instance destroys its own GameObject.
	/// </summary>
	public static AudioController ac;

	// music
	public AudioClip clipMusicRoundone;
	public AudioClip clipMusicColdheat;
	public AudioClip clipMusicHolydeep;
	public AudioClip clipMusicBoilingpoint;
	public AudioClip clipMusicBoss;
	public AudioClip clipMusicWin;
	// sound effect
	public AudioClip clipEnemyHit0;
	public AudioClip clipEnemyHit1;
	public AudioClip clipEnemyExplosion0;
	public AudioClip clipEnemyRocketHit0;
	public AudioClip clipEnemyShoot;
	public AudioClip clipPlayerHit0;
	public AudioClip clipCharge;

	// music
	private AudioSource audioMusicLevel;
	private AudioSource audioMusicBoss;
	private AudioSource audioMusicWin;
	// sound effect
	private AudioSource audioEnemyHit0;
	private AudioSource audioEnemyHit1;
	private AudioSource audioEnemyExplosion0;
	private AudioSource audioEnemyExplosion0pd;
	private AudioSource audioEnemyExplosion0pu1;
	private AudioSource audioEnemyExplosion0pu2;
	private AudioSource audioEnemyExplosion0pu3;
	private AudioSource audioEnemyExplosion0pu4;
	private AudioSource audioEnemyRocketHit0;
	private AudioSource audioEnemyShoot;
	private AudioSource audioPlayerHit0;
	private AudioSource audioPlayerHit0pu1;
	private AudioSource audioPlayerHit0pu2;
	private AudioSource audioCharge;

	// values
	private float vol_Roundone = 0.9f;
	/// <summary>
	/// Base volumes per track; the boss and win volumes are multiplied by vm when their sources are
	/// made, the level volumes are used as they stand.
	/// </summary>
	private float vol_Coldheat = 0.8f;
	private float vol_Holydeep = 0.9f;
	private float vol_Boilingpoint = 3.0f;
	private float vol_Boss = 1f;
	private float vol_Win = 1f;
	private float vs = .8f; // volume factor sound effect
	private float vm = 1f; // volume factor music

	void Awake ()
	{
		// singleton
		if (ac == null) {
			ac = this;
		}
		else if (ac != this) {
			Destroy (gameObject);
		}

		createSoundAudio ();
	}

	private void createSoundAudio ()
	{
		// Effect volumes are scaled by vs, so enemy hits get .18 × .8 = .144 and explosions .45 ×
		// .8 = .36; the player-hit sources use .9 unscaled.
		audioEnemyHit0 = makeAudioPitch (clipEnemyHit0, .18f * vs, .85f);
		audioEnemyHit1 = makeAudioPitch (clipEnemyHit1, .18f * vs, .85f);
		float volExplosion = .45f * vs;
		// Six sources share the explosion clip at pitches 1, .9, 1.1, 1.2, .8 and .7 so repeated
		// blasts vary; the rocket hit gets .36 × .6 = .216.
		audioEnemyExplosion0 = makeAudio (clipEnemyExplosion0, volExplosion);
		audioEnemyExplosion0pd = makeAudioPitch (clipEnemyExplosion0, volExplosion, .9f);
		audioEnemyExplosion0pu1 = makeAudioPitch (clipEnemyExplosion0, volExplosion, 1.1f);
		audioEnemyExplosion0pu2 = makeAudioPitch (clipEnemyExplosion0, volExplosion, 1.2f);
		audioEnemyExplosion0pu3 = makeAudioPitch (clipEnemyExplosion0, volExplosion, .8f);
		audioEnemyExplosion0pu4 = makeAudioPitch (clipEnemyExplosion0, volExplosion, .7f);
		audioEnemyRocketHit0 = makeAudioPitch (clipEnemyRocketHit0, volExplosion * .6f, 1.3f);
		audioEnemyShoot = makeAudioPitch (clipEnemyShoot, .18f * vs, .95f);
		audioCharge = makeAudioPitch (clipCharge, 1f * vs, 1.57f);
		audioPlayerHit0 = makeAudioPitch (clipPlayerHit0, .9f, 1.1f);
		audioPlayerHit0pu1 = makeAudioPitch (clipPlayerHit0, .9f, 1.25f);
		audioPlayerHit0pu2 = makeAudioPitch (clipPlayerHit0, .9f, 1.4f);
	}

	public AudioSource makeAudio (AudioClip clip, float vol)
	{
		// Every call adds another AudioSource component to this GameObject; the three make methods
		// differ only in looping and pitch.
		AudioSource audio = gameObject.AddComponent<AudioSource> ();
		audio.clip = clip;
		audio.loop = false;
		audio.playOnAwake = true;
		audio.volume = vol;
		return audio;
	}

	public AudioSource makeAudioLooped (AudioClip clip, float vol)
	{
		AudioSource audio = gameObject.AddComponent<AudioSource> ();
		audio.clip = clip;
		audio.loop = true;
		audio.playOnAwake = true;
		audio.volume = vol;
		return audio;
	}

	public AudioSource makeAudioPitch (AudioClip clip, float vol, float pitch)
	{
		AudioSource audio = gameObject.AddComponent<AudioSource> ();
		audio.clip = clip;
		audio.loop = false;
		audio.playOnAwake = true;
		audio.volume = vol;
		audio.pitch = pitch;
		return audio;
	}

	// music
	public void playMusicLevel (int l)
	{
		// Level 1 picks Roundone, 2 Coldheat, 3 Boilingpoint and 4 Holydeep; any other value
		// creates nothing, and a previously made level source, if any, is played again.
		if (l == 1) {
			audioMusicLevel = makeAudioLooped (clipMusicRoundone, vol_Roundone);
		} else if (l == 2) {
			audioMusicLevel = makeAudioLooped (clipMusicColdheat, vol_Coldheat);
		} else if (l == 3) {
			audioMusicLevel = makeAudioLooped (clipMusicBoilingpoint, vol_Boilingpoint);
		} else if (l == 4) {
			audioMusicLevel = makeAudioLooped (clipMusicHolydeep, vol_Holydeep);
		}
		if (audioMusicLevel != null) {
			audioMusicLevel.Play ();
		}
	}

	public void switchMusicBoss ()
	{
		audioMusicBoss = makeAudioLooped (clipMusicBoss, vol_Boss * vm);
		crossfade (audioMusicLevel, audioMusicBoss, 3f);
	}

	public void switchMusicWin ()
	{
		audioMusicWin = makeAudioLooped (clipMusicWin, vol_Win * vm);
		// The win track replaces whichever track is audible: the boss track while it still plays,
		// otherwise the level track.
		if (audioMusicBoss != null && audioMusicBoss.isPlaying) {
			crossfade (audioMusicBoss, audioMusicWin, .6f);
		} else {
			crossfade (audioMusicLevel, audioMusicWin, .6f);
		}
	}

	// sound effects
	public void playEnemyHit ()
	{
		// The integer Random.Range excludes its upper bound, so r is 0 or 1.
		int r = Random.Range (0, 2);
		if (r == 0) {
			audioEnemyHit0.Play ();
		} else if (r == 1) {
			audioEnemyHit1.Play ();
		}
	}

	public void playEnemyExplosion ()
	{
		// r runs from 0 to 5, and 5 falls to the last branch, so each of the six sources has a
		// one-in-six chance.
		int r = Random.Range (0, 6);
		if (r == 0) {
			audioEnemyExplosion0.Play ();
		} else if (r == 1) {
			audioEnemyExplosion0pd.Play ();
		} else if (r == 2) {
			audioEnemyExplosion0pu1.Play ();
		} else if (r == 3) {
			audioEnemyExplosion0pu2.Play ();
		} else if (r == 4) {
			audioEnemyExplosion0pu3.Play ();
		} else {
			audioEnemyExplosion0pu4.Play ();
		}
	}

	public void playEnemyRocketHit ()
	{
		audioEnemyRocketHit0.Play ();
	}

	public void playEnemyShoot ()
	{
		audioEnemyShoot.Play ();
	}

	public void playCharge ()
	{
		Debug.Log ("charge audio");
		audioCharge.Play ();
	}

	public void playPlayerHit ()
	{
		// r is 0, 1 or 2, choosing pitch 1.1, 1.25 or 1.4 of the same clip.
		int r = Random.Range (0, 3);
		if (r == 0) {
			audioPlayerHit0.Play ();
		} else if (r == 1) {
			audioPlayerHit0pu1.Play ();
		} else if (r == 2) {
			audioPlayerHit0pu2.Play ();
		}
	}

	private void crossfade (AudioSource old, AudioSource next, float time)
	{
		// If either source is missing, no fade starts and neither source is touched.
		if (old != null && next != null) {
			StartCoroutine (faderThread (old, next, time));
		}
	}

	private IEnumerator faderThread (AudioSource old, AudioSource next, float time)
	{
		// Steps are .1 s, so a 3 s fade has 30 steps and a .6 s fade has 6; the old track falls
		// linearly from its starting volume and ends at 1/30 of it in the 30-step case.
		float timeStep = .1f;		
		int steps = Mathf.RoundToInt (time / timeStep);
		float oldTV = old.volume;
		float nextTV = next.volume;
		next.volume = 0;
		next.Play ();
		for (int i=0; i<steps; i++) {
			// The last step brings the new track to its full target volume.
			old.volume = ((float)steps - i) / steps * oldTV;
			next.volume = (i + 1) / (float)steps * nextTV;
			yield return new WaitForSeconds (timeStep);
		}
		// Stopping after the final wait makes the old source report not playing, which
		// switchMusicWin checks.
		old.Stop ();
	}
}
