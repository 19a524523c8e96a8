using UnityEngine;

//SoundPlayer plays the game's one-shot sounds and its one looping sound
public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer	Instance;

	private AudioSource			aSource; //one-shot sounds

	private AudioSource			loopSource; //looping sound

	void Awake ()
	{
		// The last SoundPlayer to wake is the one Instance holds.
		Instance = this;
		aSource = gameObject.AddComponent<AudioSource> ();
		// Added second; callers find the loop source at GetComponents index 1.
		loopSource = gameObject.AddComponent<AudioSource> ();
		loopSource.loop = true;
	}

	public void PlaySound (AudioClip clip)
	{
		aSource.PlayOneShot (clip);
	}

	public void PlayLoopSound (AudioClip clip)
	{
		loopSource.clip = clip;
		loopSource.Play ();
	}

	public void SetLoopPitch (float pitch)
	{
		loopSource.pitch = pitch;
	}
}
