/*
 * Plays this object's AudioSource when one is attached, and unpauses all audio on wake.
 */
using UnityEngine;

public class MenuSound : MonoBehaviour {

	private AudioSource audioSource;
	
	// Use this for initialization
	void Awake () {
		audioSource = transform.GetComponent<AudioSource>();
		AudioListener.pause = false;
	}

	public void PlaySound()
	{
		if(audioSource)
		{
			audioSource.Play();
		}
	}
}
