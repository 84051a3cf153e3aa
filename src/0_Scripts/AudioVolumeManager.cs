/*
 * Holds a volume position from 0 to 1000, loads it from PlayerPrefs and saves it there under an
 * optional key, and maps it onto AudioListener.volume on a logarithmic curve.
 */
using UnityEngine;

public class AudioVolumeManager : MonoBehaviour {

	[SerializeField]
	private string	itsPrefsKey;
	[SerializeField]
	private int itsDefaultPosition = 0;	// 0..1000

	int	itsCurrentPosition;

	private void Awake()
	{
		// An empty key skips PlayerPrefs, both here and in SavePrefs.
		if ( 0<itsPrefsKey.Length ) {
			itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0,1000);
		}
		else {
			itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0,1000);
		}
		SetAudioVolume(itsCurrentPosition);
	}

	public void SetVolumePosition(int thePosition)
	{
		itsCurrentPosition = Mathf.Clamp(thePosition, 0,1000);
		SetAudioVolume(itsCurrentPosition);
	}

	public int LinearToPosition(float theLinearPosition)
	{
		// Maps linear 0 to 0 and 1 to 1000; for example, linear 0.5 gives log base 101 of 51,
		// times 1000, which is about 852.
		return Mathf.RoundToInt((Mathf.Log(theLinearPosition*100f + 1f, 101f)) * 1000f);
	}

	public int	RefVolumePosition()
	{
		return itsCurrentPosition;
	}

	public void	SavePrefs()
	{
		if ( 0<itsPrefsKey.Length ) {
			PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
		}
	}

	private void	SetAudioVolume(int thePosition)
	{
		// Inverse of LinearToPosition: (101^(p/1000) − 1) / 100, so position 500 gives about 0.09
		// and 1000 gives exactly 1.
		AudioListener.volume = Mathf.Clamp01(((Mathf.Pow(101f, thePosition*0.001f))-1f) / 100f);
	}
}
