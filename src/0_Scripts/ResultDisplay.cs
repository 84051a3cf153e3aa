/*
 * Shows a result sprite from GameSpriteProvider and hides it for negative values; index 0 and the
 * other indices follow different sound-and-timing paths. The callback overload plays a clear or
 * dead-end sound and calls back after a fixed wait. The other overload only schedules hiding for
 * index 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDisplay : MonoBehaviour
{
	private Image itsImage;
	private Sprite[] itsSprite;

	private void Awake()
	{
		itsImage = GetComponent<Image>();
		itsSprite= GameSpriteProvider.GetResult();
	}

	public void SetResult(int theValue, System.Action theDoneSignal)
	{
		// Stopping earlier sequences means a pending callback from a previous call is never
		// invoked.
		StopAllCoroutines();
		if ( theValue<0 ) {
			itsImage.enabled = false;
			theDoneSignal();
		}
		else {
			itsImage.sprite = itsSprite[theValue];
			itsImage.enabled = true;
			// Index 0 stays visible after its callback; any other index hides itself after 2.1 s
			// in total.
			if ( theValue==0 ) {
				StartCoroutine(ClearSequence(theDoneSignal));
			}
			else {
				StartCoroutine(DeadendSequence1(theDoneSignal));
			}
		}
	}

	private System.Collections.IEnumerator ClearSequence(System.Action theDoneSignal)
	{
		yield return new WaitForSeconds(0.1f);
		AudioClipPlayer.PlayClear();
		yield return new WaitForSeconds(1f);
		theDoneSignal();
	}

	private System.Collections.IEnumerator DeadendSequence1(System.Action theDoneSignal)
	{
		yield return new WaitForSeconds(0.1f);
		AudioClipPlayer.PlayDeadend();
		yield return new WaitForSeconds(2f);
		itsImage.enabled = false;
		theDoneSignal();
	}

	public void SetResult(int theValue)
	{
		StopAllCoroutines();
		if ( theValue<0 ) {
			itsImage.enabled = false;
		}
		else {
			itsImage.sprite = itsSprite[theValue];
			itsImage.enabled = true;
			if ( theValue==1 ) {
				StartCoroutine(DeadendSequence2());
			}
		}
	}

	private System.Collections.IEnumerator DeadendSequence2()
	{
		yield return new WaitForSeconds(2f);
		itsImage.enabled = false;
	}
}
