/*
 * Assigns sprites from GameSpriteProvider to named children of this object once at startup: the
 * title, six color guide images, the loop counter's digits and the buttons. It also puts
 * Application.version into the version text. The component then removes itself, since it has no
 * work after Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameUiSetup : MonoBehaviour
{
	private void Awake()
	{
		// Transform.Find returns null for a missing child, so renaming any child listed below
		// makes the following GetComponent call throw a NullReferenceException.
		var theRoot = transform;
		var theColorGuide = theRoot.Find("ColorGuide");
		var theDigitSprites = GameSpriteProvider.GetDigit();
		var theButtonSprites = GameSpriteProvider.GetButton();
		var theColorGuideNormal = GameSpriteProvider.GetColorGuide();

		theRoot.Find("GameTitle").GetComponent<Image>().sprite = GameSpriteProvider.GetTitle();
		theRoot.Find("GameVersion").GetComponent<TextMeshProUGUI>().text = Application.version;

		theColorGuide.Find("Color0").GetComponent<Image>().sprite = theColorGuideNormal;
		theColorGuide.Find("Color1").GetComponent<Image>().sprite = theColorGuideNormal;
		theColorGuide.Find("Color2").GetComponent<Image>().sprite = theColorGuideNormal;
		theColorGuide.Find("Color3").GetComponent<Image>().sprite = theColorGuideNormal;
		theColorGuide.Find("Color4").GetComponent<Image>().sprite = theColorGuideNormal;
		theColorGuide.Find("Color5").GetComponent<Image>().sprite = theColorGuideNormal;

		theRoot.Find("LoopCount").GetComponent<NumberDisplay>().SetDigitSprites(theDigitSprites);
		// The integer argument selects which sprites of the set each button uses; pairs such as
		// NavPrev/NavNext and NavTop/NavLast pass the same value and so get the same sprites.
		UiSpriteUtil.SetupButtonS(theRoot.Find("ColorButton"), GameSpriteProvider.GetColorButton(),  0);
		UiSpriteUtil.SetupButtonS(theRoot.Find("QuitButton"),  theButtonSprites, 0);
		UiSpriteUtil.SetupButtonS(theRoot.Find("HelpButton"),  theButtonSprites, 4);
		UiSpriteUtil.SetupButtonS(theRoot.Find("StartButton"), theButtonSprites, 8);
		UiSpriteUtil.SetupButtonS(theRoot.Find("NavTopButton"), theButtonSprites, 16);
		UiSpriteUtil.SetupButtonS(theRoot.Find("NavPrevButton"), theButtonSprites, 12);
		UiSpriteUtil.SetupButtonS(theRoot.Find("NavNextButton"), theButtonSprites, 12);
		UiSpriteUtil.SetupButtonS(theRoot.Find("NavLastButton"), theButtonSprites, 16);
		UiSpriteUtil.SetupButtonS(theRoot.Find("AudioButton"), theButtonSprites, 20);
		UiSpriteUtil.SetupButtonS(theRoot.Find("WinSizeButton"), theButtonSprites, 24);

		// Destroying only this component leaves the object and its UI in place.
		Destroy(this);
	}
}
