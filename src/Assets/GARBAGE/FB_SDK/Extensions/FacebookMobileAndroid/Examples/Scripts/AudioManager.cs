/*
 * Plays one entry of audioClip on the attached AudioSource, delayed by audioDelay samples.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] audioClip;
	void Start ()
	{

	}
    public void PlaySound(int clip,ulong audioDelay)
    {
        GetComponent<AudioSource>().clip = audioClip[clip];
        GetComponent<AudioSource>().Play(audioDelay);
    }
}
