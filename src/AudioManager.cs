using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource, the short ones over the running clip;
/// AudioClose silences it until AudioOpen.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;
	public AudioSource audioSource;
	public AudioClip walk;
	public AudioClip dug;
	public AudioClip dug2;
	public AudioClip idle;
	public AudioClip fly;
	public AudioClip bomb;
	public AudioClip pickUp;
	public AudioClip hurt;
	private bool audioOn = true;

	void Awake()
	{
		instance = this;
	}

	void Play(AudioClip clip)
	{
		if (!audioOn || (audioSource.clip == clip && audioSource.isPlaying))
			return;
		audioSource.clip = clip;
		audioSource.Play();
	}

	public void PlayWalk() { Play(walk); }
	public void PlayDug() { Play(dug); }
	public void PlayDug2() { Play(dug2); }
	public void PlayIdle() { Play(idle); }
	public void PlayFly() { Play(fly); }
	public void PlayBomb() { PlayOneShot(bomb); }
	public void PlayPickUpVoise() { PlayOneShot(pickUp); }
	public void PlayHurtVoise() { PlayOneShot(hurt); }

	/// <summary>
	/// A short sound played over the running clip, which goes on.
	/// </summary>
	void PlayOneShot(AudioClip clip)
	{
		if (audioOn)
			audioSource.PlayOneShot(clip);
	}

	public void AudioOpen()
	{
		audioOn = true;
	}

	public void AudioClose()
	{
		audioOn = false;
		audioSource.Stop();
	}
}
