/*
 * Connects a volume slider to the AudioVolumeManager on the same object and shows the position
 * divided by ten as a 0–100 value. Slider changes only set a target. A coroutine then moves the
 * applied position toward that target at 4000 units per second while a looping test sound plays,
 * and it keeps running while the left mouse button is held. When it ends, it saves the prefs and
 * stops the sound. SetOperationAvail gates both the slider's interactivity and ChangeAudioVolume.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeSettingSd : MonoBehaviour
{
	[SerializeField]
	private Slider itsAudioVolumeSlider = null;
	[SerializeField]
	private Text	itsAudioVolumeDisplay = null;
	[SerializeField]
	private TextMeshProUGUI	itsAudioVolumeDisplayTMP = null;
	[SerializeField]
	private bool	isSelfAvail = false;

	private	AudioVolumeManager itsAudioVolumeManager;
	private LoopAudio itsLoopAudio;

	private float	itsTargetPosition;
	private float	itsCurrentPosition;
	private bool	isOperationAvail;
	private bool	isAudioTestOn;

	private void Awake() {
		itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
		itsLoopAudio = GetComponent<LoopAudio>();
	}

	private void Start()
	{
		// Read in Start rather than Awake, so the manager's Awake has already loaded the saved
		// position.
		itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
		itsCurrentPosition = itsTargetPosition;
		itsAudioVolumeSlider.SetValueWithoutNotify(itsCurrentPosition);
		if ( itsAudioVolumeDisplay ) {
			itsAudioVolumeDisplay.text = (itsCurrentPosition/10f).ToString("N0");
		}
		if ( itsAudioVolumeDisplayTMP ) {
			itsAudioVolumeDisplayTMP.text = (itsCurrentPosition/10f).ToString("N0");
		}

		SetOperationAvail(isSelfAvail);
	}

	public void SetOperationAvail(bool theValue)
	{
		isOperationAvail = theValue;
		itsAudioVolumeSlider.interactable = theValue;
	}

	public void ChangeAudioVolume(float theValue)
	{
		if ( isOperationAvail ) {
			// Only one test sequence runs at a time; later slider moves just update the target it
			// chases.
			if ( !isAudioTestOn ) {
				itsLoopAudio.PlayAudio(0.25f);
				isAudioTestOn = true;
				StartCoroutine("AudioTestSequence");
			}

			itsTargetPosition = theValue;
			if ( itsAudioVolumeDisplay ) {
				itsAudioVolumeDisplay.text = Mathf.RoundToInt(theValue/10f).ToString();
			}
			if ( itsAudioVolumeDisplayTMP ) {
				itsAudioVolumeDisplayTMP.text = Mathf.RoundToInt(theValue/10f).ToString();
			}
		}
	}

	private IEnumerator AudioTestSequence()
	{
		// The loop ends only once the button is released and the applied position has caught up;
		// for example, moving from 0 to 1000 takes about a quarter second.
		while ( Input.GetMouseButton(0) || itsTargetPosition!=itsCurrentPosition ) {
			if ( itsTargetPosition!=itsCurrentPosition ) {
				if ( itsTargetPosition<itsCurrentPosition ) {
					itsCurrentPosition -= 4000f * Time.deltaTime;
					if ( itsCurrentPosition<itsTargetPosition )	itsCurrentPosition=itsTargetPosition;
				}
				else {
					itsCurrentPosition += 4000f * Time.deltaTime;
					if ( itsTargetPosition<itsCurrentPosition )	itsCurrentPosition=itsTargetPosition;
				}
				itsAudioVolumeManager.SetVolumePosition( Mathf.RoundToInt(itsCurrentPosition) );
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		itsAudioVolumeManager.SavePrefs();

		isAudioTestOn = false;
		itsLoopAudio.StopAudio(0.5f);
	}
}
