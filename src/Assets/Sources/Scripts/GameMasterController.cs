/*
 * Sequences the opening and the quit. Awake hands OpeningSequence to GlobalFader as its start
 * action. 0.1 s after it fires, clicks and all six buttons are enabled, and one frame later the
 * game field accepts operations. Quitting blocks field operations and clicks at once, then
 * disables the buttons a frame later and fades out over 0.5 s. A frame after that it ends the
 * application, or in the editor, where Application.Quit does nothing, only prints.
 */
using System.Collections;
using UnityEngine;

public class GameMasterController : MonoBehaviour {
	[SerializeField]
	private GameFieldController		itsGameField;

	[SerializeField]
	private UiButtonSwitcher		itsQuitButton;

	[SerializeField]
	private UiButtonSwitcher		itsHelpButton;

	[SerializeField]
	private UiButtonSwitcher		itsStartButton;

	[SerializeField]
	private UiButtonSwitcher		itsColorButton;

	[SerializeField]
	private UiButtonSwitcher		itsAudioButton;

	[SerializeField]
	private UiButtonSwitcher		itsWinSizeButton;

	private void Awake ()
	{
		GlobalFader.SetStartAction (0.5f, () => StartCoroutine (OpeningSequence ()));
	}

	private IEnumerator OpeningSequence ()
	{
		yield return new WaitForSeconds (delay:0.1f);

		GetComponent <MouseClickDispatcher> ().SetActive (true);

		itsQuitButton.SetInteractable (true);
		itsHelpButton.SetInteractable (true);
		itsStartButton.SetInteractable (true);
		itsColorButton.SetInteractable (true);
		itsAudioButton.SetInteractable (true);
		itsWinSizeButton.SetInteractable (true);
		yield return null;

		itsGameField.SetOperationAvail (true);
	}

	public void	CommandQuit ()
	{
		itsGameField.SetOperationAvail (false);
		GetComponent <MouseClickDispatcher> ().SetActive (false);
		StartCoroutine (QuitSequence1 ());
	}

	private IEnumerator	QuitSequence1 ()
	{
		yield return null;
		itsQuitButton.SetInteractable (false);
		itsHelpButton.SetInteractable (false);
		itsStartButton.SetInteractable (false);
		itsColorButton.SetInteractable (false);
		itsAudioButton.SetInteractable (false);
		itsWinSizeButton.SetInteractable (false);

		GlobalFader.FadeOut (0.5f, () => StartCoroutine (QuitSequence2 ()));
	}

	private IEnumerator	QuitSequence2 ()
	{
		yield return null;

		if (Application.isEditor) {
			print ("QUIT");
		} else {
			Application.Quit ();
		}
	}
}
