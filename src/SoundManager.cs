using UnityEngine;

/// <summary>
/// Plays the game's clips by name at the volume of the settings' bars (19 is full).
/// </summary>
public class SoundManager : SingletonForScripts<SoundManager>
{
	public AudioClip[] Clips;

	public void playGameEffectSound(string name)
	{
		Play(name);
	}

	public void playAnimalSound(string name)
	{
		Play(name);
	}

	void Play(string name)
	{
		foreach (AudioClip clip in Clips)
		{
			if (clip.name == name)
				GetComponent<AudioSource>().PlayOneShot(clip, UserPrefs.GameVolume / 19f);
		}
	}
}
