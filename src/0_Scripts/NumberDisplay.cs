/*
 * Draws an integer into the child digit Images, ones digit last, using the sprites from
 * SetDigitSprites indexed by digit value; ResetValue hides every digit.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberDisplay : MonoBehaviour
{
	private Image[]	itsDigitImages;
	private Sprite[]	itsDigitSprites;

	private void Awake()
	{
		// the child digits from the highest to the ones
		itsDigitImages = GetComponentsInChildren<Image>(true);
	}

	public void SetDigitSprites(Sprite[] theSprites)
	{
		itsDigitSprites = theSprites;
	}

	public void SetValue(int theValue)
	{
		int	theLast = itsDigitImages.Length - 1;
		for ( int i=theLast ; 0<=i ; i-- ) {
			itsDigitImages[i].sprite = itsDigitSprites[theValue%10];
			// Leading zeros are hidden but the ones digit never is, so 7 on three digits shows
			// only the last image.
			itsDigitImages[i].enabled = i==theLast || 0<theValue;
			theValue /= 10;
		}
	}

	public void ResetValue()
	{
		foreach ( var theImage in itsDigitImages ) {
			theImage.enabled = false;
		}
	}
}
