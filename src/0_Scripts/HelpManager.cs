/*
 * Shows a help panel with four pages selected by tab buttons. Opening fades the screen to dark
 * gray via GlobalFader, builds the page sprites on first use, shows the panel, and fades back in
 * before enabling the close button; closing reverses these steps. All page and label sprites are
 * cut from one texture that AlphaTextureUtil produces from the serialized alpha texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
	[SerializeField]
	private Texture2D	itsAlphaTexture	= null;
	[SerializeField]
	private UiButtonSwitcher	itsCloseButton	= null;

	private GameObject	itsPanel;
	private Image	itsContent;
	private Sprite[] itsHelpContents;
	private int	itsCurrentPage;
	private readonly float	itsFadeTime	= 0.25f;
	private readonly Color	itsFadeColor	= new Color(0.06667f, 0.06667f, 0.06667f, 1f);

	private void Awake()
	{
		var theHelpPanel = transform.Find("HelpPanel");
		var theTabSprites = GameSpriteProvider.GetTabFrame();
		itsPanel = theHelpPanel.gameObject;
		theHelpPanel.GetComponent<Image>().sprite = GameSpriteProvider.GetPlane();
		theHelpPanel.Find("HelpFrame").GetComponent<Image>().sprite = GameSpriteProvider.GetUiFrame();
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton1"), theTabSprites, 0);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton2"), theTabSprites, 0);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton3"), theTabSprites, 0);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton4"), theTabSprites, 0);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("CloseButton"), GameSpriteProvider.GetButton(), 28);
		itsContent = theHelpPanel.Find("HelpContent").GetComponent<Image>();

		GetComponent<UiTabButton>().SetDelegate(PageMove);
	}

	private void PageMove(int thePage)
	{
		// The page is stored even before the sprites exist, so MakeSprites can show it once they
		// are built.
		itsCurrentPage = thePage;

		if ( itsHelpContents!=null	) {
			itsContent.sprite = itsHelpContents[thePage];
		}
	}

	private void MakeSprites()
	{
		var	aPivot	= new Vector2(0.5f, 0.5f);
		float	aPPU	= 100;
		var	aMeshType	= SpriteMeshType.FullRect;

		itsHelpContents = new Sprite[4];

		Texture2D theTexture	= AlphaTextureUtil.MakeWhiteTexture(itsAlphaTexture);
		// The reference is cleared after use; MakeSprites runs only once, because OpenHelpStep1
		// calls it only while itsHelpContents is null.
		itsAlphaTexture	= null;

		Rect	aRect;
		for ( int	y=0; y<2 ; y++ ) {
			for ( int	x=0; x<2 ; x++ ) {
				// Rects are in texture pixels from the bottom-left, with y picking the column and
				// x the row. So index 1 (x 0, y 1) is Rect(512, 554, 512, 470), the top-right
				// page, and index 2 is Rect(0, 84, 512, 470), the bottom-left page.
				int	aIndex	= (x*2)+y;
				aRect = new Rect(512f*y, 554f - (470f*x), 512, 470);
				itsHelpContents[aIndex] = Sprite.Create(theTexture, aRect, aPivot, aPPU, 0, aMeshType);
			}
		}

		// update current page
		itsContent.sprite = itsHelpContents[itsCurrentPage];

		// help label
		var theRoot	= transform;
		var theHelpPanel = theRoot.Find("HelpPanel");
		var	aLabel	= theHelpPanel.Find("HelpLabel").GetComponent<Image>();
		var	aPage1	= theHelpPanel.Find("PageLabel1").GetComponent<Image>();
		var	aPage2	= theHelpPanel.Find("PageLabel2").GetComponent<Image>();
		var	aPage3	= theHelpPanel.Find("PageLabel3").GetComponent<Image>();
		var	aPage4	= theHelpPanel.Find("PageLabel4").GetComponent<Image>();

		// The labels come from a strip along the bottom of the same texture, starting at y 2.
		aRect = new Rect(514, 2, 508, 60);
		aLabel.sprite = Sprite.Create(theTexture, aRect, aPivot, aPPU, 0, aMeshType);
		aRect = new Rect(4, 2, 120, 60);
		aPage1.sprite = Sprite.Create(theTexture, aRect, aPivot, aPPU, 0, aMeshType);
		aRect = new Rect(132, 2, 120, 60);
		aPage2.sprite = Sprite.Create(theTexture, aRect, aPivot, aPPU, 0, aMeshType);
		aRect = new Rect(260, 2, 120, 60);
		aPage3.sprite = Sprite.Create(theTexture, aRect, aPivot, aPPU, 0, aMeshType);
		aRect = new Rect(388, 2, 120, 60);
		aPage4.sprite = Sprite.Create(theTexture, aRect, aPivot, aPPU, 0, aMeshType);
	}

	public void OpenHelp()
	{
		GlobalFader.FadeOut(itsFadeTime, itsFadeColor, OpenHelpStep1);
	}

	private void OpenHelpStep1()
	{
		// The sprites are built while the fader fully covers the screen.
		if ( itsHelpContents==null	) {
			MakeSprites();
		}
		itsPanel.SetActive(true);
		GlobalFader.FadeIn(itsFadeTime, OpenHelpStep2);
	}

	private void OpenHelpStep2()
	{
		itsCloseButton.SetInteractable(true);
	}


	public void CloseHelp()
	{
		// Disabling the button before the fade blocks repeated clicks while the panel closes.
		itsCloseButton.SetInteractable(false);
		GlobalFader.FadeOut(itsFadeTime,itsFadeColor, CloseHelpStep1);
	}

	private void CloseHelpStep1()
	{
		itsPanel.SetActive(false);
		GlobalFader.FadeIn(itsFadeTime, null);
	}
}
