/*
 * Gives every script a static way to play short sound effects without holding a reference to this
 * component. Awake stores this instance and the AudioSource on the same GameObject in static
 * fields. Each Play method then passes the matching clip and volume, both set in the Inspector, to
 * PlayOneShot on that source. Awake must have run before any Play call, and if several instances
 * exist, the one that woke last is used.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour {
	[SerializeField]
	private AudioClip	itsLoopClip;

	[SerializeField]
	private float 		itsLoopVolume;

	[SerializeField]
	private AudioClip	itsClearClip;

	[SerializeField]
	private float 		itsClearVolume;

	[SerializeField]
	private AudioClip	itsDeadendClip;

	[SerializeField]
	private float 		itsDeadendVolume;

	[SerializeField]
	private AudioClip	itsUndoClip;

	[SerializeField]
	private float 		itsUndoVolume;

	[SerializeField]
	private AudioClip	itsRedoClip;

	[SerializeField]
	private float 		itsRedoVolume;

	[SerializeField]
	private AudioClip	itsBeepClip;

	[SerializeField]
	private float 		itsBeepVolume;

	/// <summary>
	/// These static handles let the static Play methods reach the serialized clips, and only Awake
	/// sets them.
	/// </summary>
	private static AudioClipPlayer	itsPlayerInstance;

	private static AudioSource		itsAudio;


	private void Awake ()
	{
		itsPlayerInstance = this;
		itsAudio = GetComponent <AudioSource> ();
	}

	public static void	PlayLoop ()
	{
		itsAudio.PlayOneShot (
			itsPlayerInstance.itsLoopClip,
			itsPlayerInstance.itsLoopVolume);
	}

	public static void	PlayClear ()
	{
		itsAudio.PlayOneShot (
			itsPlayerInstance.itsClearClip,
			itsPlayerInstance.itsClearVolume);
	}

	public static void	PlayDeadend ()
	{
		itsAudio.PlayOneShot (
			itsPlayerInstance.itsDeadendClip,
			itsPlayerInstance.itsDeadendVolume);
	}

	public static void	PlayUndo ()
	{
		itsAudio.PlayOneShot (
			itsPlayerInstance.itsUndoClip,
			itsPlayerInstance.itsUndoVolume);
	}

	public static void	PlayRedo ()
	{
		itsAudio.PlayOneShot (
			itsPlayerInstance.itsRedoClip,
			itsPlayerInstance.itsRedoVolume);
	}

	public static void	PlayBeep ()
	{
		itsAudio.PlayOneShot (
			itsPlayerInstance.itsBeepClip,
			itsPlayerInstance.itsBeepVolume);
	}
}
