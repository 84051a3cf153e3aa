/*
 * Fades the looping AudioSource on this object in and out. Each call cancels any fade still
 * running, so the new fade starts from whatever volume the last one reached.
 */
using System.Collections;
using UnityEngine;

public class LoopAudio : MonoBehaviour
{
	[SerializeField]
	private float	itsVolume	= 1f;

	private AudioSource	itsAudioSource;

	private void Awake()
	{
		itsAudioSource = GetComponent<AudioSource>();
	}

	public void PlayAudio(float theFadeTime)
	{
		StopAllCoroutines();
		if ( !itsAudioSource.isPlaying ) {
			itsAudioSource.volume = 0f;
			itsAudioSource.Play();
		}
		StartCoroutine(FadeSequence(itsVolume, theFadeTime));
	}

	public void StopAudio(float theFadeTime)
	{
		StopAllCoroutines();
		StartCoroutine(FadeSequence(0f, theFadeTime));
	}

	private IEnumerator FadeSequence(float theTargetVolume, float theFadeTime)
	{
		float theStartVolume = itsAudioSource.volume;
		for ( float t=0f ; t<theFadeTime ; t+=Time.deltaTime ) {
			// The ramp is linear from the volume at the start of the fade: 0 to 0.5 over 2 s gives
			// 0.25 at t = 1. A fade time of 0 skips the loop.
			itsAudioSource.volume = theStartVolume + (theTargetVolume-theStartVolume) * t/theFadeTime;
			yield return null;
		}
		itsAudioSource.volume = theTargetVolume;
		if ( theTargetVolume<=0f ) {
			itsAudioSource.Stop();
		}
	}
}
