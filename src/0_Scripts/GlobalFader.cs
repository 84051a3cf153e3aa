/*
 * Drives a full-screen Image as one shared fader through static methods, tracked by a single
 * static phase. It starts opaque and can fade in after a delay; after that it accepts FadeOut only
 * when open, and FadeIn or FadeColor only when closed. Each fade runs as a coroutine on the
 * last-awoken instance and calls the stored done callback once when it finishes. A call made in
 * the wrong phase is refused but still invokes its callback at once, so callers' chains continue.
 * The optional BoxCollider2D is enabled while the image covers the screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GlobalFader : MonoBehaviour {
	[SerializeField]
	private float	itsDelayTime	= 0f;

	private Image	itsImage;
	private BoxCollider2D itsCollider;

	/// <summary>
	/// Negative means no initial fade: the screen stays covered and the phase goes to CLOSE.
	/// </summary>
	private static float		itsStartFadeInTime	= -1;
	private static GlobalFader	itsInstance	= null;
	private static Color		itsDefaultColor;
	private static Color		itsFadeColor;
	private static float		itsFadeSpeed;
	private static System.Action itsDoneSignal	= null;
	/// <summary>
	/// Order matters: SetStartAction and SetStartDelegate compare with &lt;= DELAY, so only INIT
	/// and DELAY accept start settings.
	/// </summary>
	private enum	enumFaderPhase {
		INIT,DELAY,
		CLOSE,OPEN,	FADEIN,FADEOUT,FADECOLOR	}
	private static enumFaderPhase	itsPhase	= enumFaderPhase.INIT;

	private void Awake() {
		itsInstance = this;
		itsImage = GetComponent<Image>();
		itsCollider = GetComponent<BoxCollider2D>();
		{
			// Keeps the scene's configured color as the default fade-out color, but forces the
			// image fully opaque so the first frame is covered.
			var theColor = itsImage.color;
			itsDefaultColor = theColor;
			theColor.a = 1f;
			itsImage.color = theColor;
			itsImage.enabled = true;
			if ( itsCollider )	itsCollider.enabled = true;
		}

		itsPhase = enumFaderPhase.DELAY;
	}

	private void Start() {
		StartCoroutine(OpeningSequence());
	}

	public static void	SetDefaultColor(Color theColor)
	{
		itsDefaultColor = theColor;
	}

	public static void SetStartAction(float theFadeTime, System.Action theDoneSignal)
	{
		// Takes effect only until OpeningSequence leaves DELAY, which happens at least one frame
		// after Start.
		if ( itsPhase <= enumFaderPhase.DELAY	) {
			itsStartFadeInTime	= theFadeTime;
			itsDoneSignal		= theDoneSignal;
		}
	}

	public static void SetStartDelegate(System.Action theDoneSignal)
	{
		if ( itsPhase <= enumFaderPhase.DELAY	) {
			itsDoneSignal = theDoneSignal;
		}
	}

	private IEnumerator	OpeningSequence()
	{
		if ( 0f<itsDelayTime	)	yield return new WaitForSeconds(itsDelayTime);
		else					yield return null;

		if ( 0f<=itsStartFadeInTime ) {
			// Fade times are clamped to 0.1–10 s and turned into alpha per second; for example,
			// 0.25 s gives a speed of 4.
			itsFadeSpeed = 1f / Mathf.Clamp(itsStartFadeInTime, 0.1f, 10f);
			itsPhase = enumFaderPhase.FADEIN;
			itsInstance.StartCoroutine(itsInstance.FadeInSequence());
		}
		else {
			itsPhase = enumFaderPhase.CLOSE;
			SendDoneSignal();
		}
	}


	public static void FadeIn(float theFadeTime, System.Action theDoneSignal)
	{
		if ( itsPhase==enumFaderPhase.CLOSE ) {
			itsFadeSpeed = 1f / Mathf.Clamp(theFadeTime, 0.1f, 10f);
			itsDoneSignal = theDoneSignal;
			itsPhase = enumFaderPhase.FADEIN;
			itsInstance.StartCoroutine(itsInstance.FadeInSequence());
		}
		else {
			print("GlobalFader: FadeIn denied");
			if ( theDoneSignal!=null )	theDoneSignal();
		}
	}

	private IEnumerator FadeInSequence()
	{
		var	 theCurrentColor = itsImage.color;
		float theAlpha = 1f;
		yield return null;
		yield return null;
		while ( 0<theAlpha ) {
			theAlpha -= itsFadeSpeed * Time.deltaTime;
			theCurrentColor.a = Mathf.Max(theAlpha,0);
			itsImage.color = theCurrentColor;
			yield return null;
		}
		itsImage.enabled = false;
		if ( itsCollider ) itsCollider.enabled = false;
		itsPhase = enumFaderPhase.OPEN;
		SendDoneSignal();
	}

	public static void FadeOut(float theFadeTime, System.Action theDoneSignal)
	{
		FadeOut(theFadeTime, itsDefaultColor, theDoneSignal);
	}

	public static void FadeOut(float theFadeTime, Color theTargetColor, System.Action theDoneSignal)
	{
		if ( itsPhase==enumFaderPhase.OPEN ) {
			itsFadeColor = theTargetColor;
			itsFadeSpeed = 1f / Mathf.Clamp(theFadeTime, 0.1f, 10f);
			itsDoneSignal = theDoneSignal;
			itsPhase = enumFaderPhase.FADEOUT;
			itsInstance.StartCoroutine(itsInstance.FadeOutSequence());
		}
		else {
			print("GlobalFader: FadeOut denied");
			if ( theDoneSignal!=null )	theDoneSignal();
		}
	}

	private IEnumerator FadeOutSequence()
	{
		// Starts from the target color at alpha 0, so the image's previous color is not used.
		var	 theCurrentColor= itsFadeColor;
		float theAlpha	= 0;
		// The collider goes on at once, two frames before the image appears.
		if ( itsCollider ) itsCollider.enabled = true;
		yield return null;
		yield return null;
		itsImage.enabled = true;
		while ( theAlpha<1 ) {
			theAlpha += itsFadeSpeed * Time.deltaTime;
			theCurrentColor.a = Mathf.Min(theAlpha,1);
			itsImage.color = theCurrentColor;
			yield return null;
		}
		itsPhase = enumFaderPhase.CLOSE;
		SendDoneSignal();
	}

	public static void FadeColor(float theFadeTime, Color theTargetColor, System.Action theDoneSignal)
	{
		if ( itsPhase==enumFaderPhase.CLOSE	) {
			itsFadeColor = theTargetColor;
			itsFadeSpeed = 1f / Mathf.Clamp(theFadeTime, 0.1f, 10f);
			itsDoneSignal = theDoneSignal;
			itsPhase = enumFaderPhase.FADECOLOR;
			itsInstance.StartCoroutine(itsInstance.FadeColorSequence());
		}
		else {
			print("GlobalFader: FadeColor denied");
			if ( theDoneSignal!=null )	theDoneSignal();
		}
	}

	private IEnumerator FadeColorSequence()
	{
		Color	theStartColor = itsImage.color;
		float	theRate = 0;
		yield return null;
		yield return null;
		while ( theRate<1	) {
			theRate += itsFadeSpeed * Time.deltaTime;
			// Lerp clamps theRate to 1, so overshoot on the last frame lands exactly on the target
			// color.
			itsImage.color = Color.Lerp(theStartColor, itsFadeColor, theRate);
			yield return null;
		}
		itsPhase = enumFaderPhase.CLOSE;
		SendDoneSignal();
	}

	private void SendDoneSignal()
	{
		if ( itsDoneSignal!=null ) {
			// Cleared before invoking, so the callback can start another fade and store a new
			// signal without that signal being wiped.
			var aSignal = itsDoneSignal;
			itsDoneSignal = null;
			aSignal();
		}
	}
}
