/*
 * Static helpers that assign sprites to the Image components of buttons, sliders and toggles by
 * their child object names.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpriteUtil
{
	/// <summary>
	/// Uses four consecutive sprites from theOffset: normal (also used for selected), highlighted,
	/// pressed, disabled. Offset 4 reads indices 4 to 7.
	/// </summary>
	public static void SetupButtonS(Transform theButton, Sprite[] theSprites, int theOffset = 0)
	{
		theButton.GetComponent<Image>().sprite = theSprites[theOffset];
		SpriteState aSpriteState = new SpriteState();
		aSpriteState.selectedSprite = theSprites[theOffset];
		aSpriteState.highlightedSprite = theSprites[theOffset + 1];
		aSpriteState.pressedSprite = theSprites[theOffset + 2];
		aSpriteState.disabledSprite = theSprites[theOffset + 3];
		theButton.GetComponent<Button>().spriteState = aSpriteState;
	}

	public static void SetupSliderT(Transform theSlider, Sprite[] theSprites)
	{
		// Sprite 0 is the background, 1 the fill and 2 the handle; each named child must exist.
		theSlider.Find("Background").GetComponent<Image>().sprite = theSprites[0];
		theSlider.Find("Fill Area").Find("Fill").GetComponent<Image>().sprite = theSprites[1];
		theSlider.Find("Handle Slide Area").Find("Handle").GetComponent<Image>().sprite = theSprites[2];
	}

	public static void SetupTogglesT(Transform theGroup, Sprite[] theSprites)
	{
		// Passing true also collects toggles on inactive objects, so hidden toggles get the same
		// sprites.
		var aToggleSet = theGroup.GetComponentsInChildren<Toggle>(true);
		foreach(var aToggleComponent in aToggleSet)
		{
			SetupToggleT(aToggleComponent.transform, theSprites);
		}
	}

	public static void SetupToggleT(Transform theToggle, Sprite[] theSprites)
	{
		Transform aBackground = theToggle.Find("Background");
		aBackground.GetComponent<Image>().sprite = theSprites[0];
		aBackground.Find("Checkmark").GetComponent<Image>().sprite = theSprites[1];
	}
}
