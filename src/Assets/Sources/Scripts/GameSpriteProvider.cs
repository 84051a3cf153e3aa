/*
 * Cuts all UI and game sprites out of one texture in Awake and hands them out through static
 * getters. Every rectangle is given in texture pixels measured from the bottom-left corner, as
 * Sprite.Create expects. The getters return the stored arrays themselves, not copies, and their
 * entries stay null until Awake has run.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour {
	[SerializeField]
	private Texture2D	itsBaseTexture;

	/// <summary>
	/// Static storage lets any script fetch sprites without a reference; the arrays exist from
	/// class load but are filled only in Awake.
	/// </summary>
	private static Sprite[]	itsLoopSprites = new Sprite[2];

	private static Sprite[]	itsDigitSprites = new Sprite[12];

	private static Sprite[]	itsButtonSprites = new Sprite[32];

	private static Sprite[]	itsColorButtonSprites = new Sprite[4];

	private static Sprite[]	itsResultSprites = new Sprite[2];

	private static Sprite[]	itsTabFrameSprites = new Sprite[5];

	private static Sprite[]	itsSliderSprites = new Sprite[3];

	private static Sprite[]	itsToggleSprites = new Sprite[2];

	private static Sprite[]	itsColorToggleLabelSprites = new Sprite[3];

	private static Sprite	itsUiFrameSprite;

	private static Sprite	itsColorMarkSprite;

	private static Sprite	itsWinSizeLabelSprite;

	private static Sprite	itsAudioLabelSprite;

	private static Sprite	itsColorLabelSprite;

	private static Sprite	itsColorGuideSprite;

	private static Sprite	itsColorSampleSprite;

	private static Sprite	itsTitleSprite;

	private static Sprite	itsPlaneSprite;


	private void Awake ()
	{
		Vector2	center = new Vector2 (0.5f, 0.5f);
		// Sets twelve-pixel borders on every side, passed only for sprites meant to stretch as
		// nine-slice frames.
		Vector4	border9 = new Vector4 (12.0f, 12.0f, 12.0f, 12.0f);
		Rect	theRect;
		// Loop sprites use 40 pixels per unit, so a 40-pixel tile is one world unit. The rest use
		// 200, which makes a 60-pixel button 0.3 units.
		float	ppu40 = 40.0f;
		float	ppu200 = 200.0f;
		uint	extrude = 0;
		SpriteMeshType	normal = SpriteMeshType.FullRect;

		theRect = new Rect (1.0f, 1.0f, 40.0f, 40.0f);
		itsLoopSprites [0] = Sprite.Create (itsBaseTexture, theRect,
			center, ppu40, extrude, normal);
		// The second loop tile starts 42 pixels right of the first, leaving a 2-pixel gap between
		// the two 40-pixel tiles.
		theRect.x = 43.0f;
		itsLoopSprites [1] = Sprite.Create (itsBaseTexture, theRect,
			center, ppu40, extrude, normal);

		theRect.width = 30.0f;
		theRect.height = 30.0f;
		theRect.x = 482.0f;
		// Stacks four colour buttons downward 32 pixels apart, at y = 224, 192, 160 and 128.
		for (int x = 0; x < 4; x++) {
			theRect.y = 224.0f - x * 32.0f;
			itsColorButtonSprites [x] = Sprite.Create (itsBaseTexture, theRect,
				center, ppu200, extrude, normal, border9);
		}

		theRect.width = 60.0f;
		theRect.height = 60.0f;
		// Lays out eight columns of four, where index y*4 + x sits at (514 + 64y, 194 - 64x);
		// index 9, for example, is at (642, 130).
		for (int y = 0; y < 8; y++) {
			theRect.x = 514.0f + y * 64.0f;
			for (int x = 0; x < 4; x++) {
				theRect.y = 194.0f - x * 64.0f;
				itsButtonSprites [y * 4 + x] = Sprite.Create (itsBaseTexture, theRect,
					center, ppu200, extrude, normal);
			}
		}

		theRect.width = 36.0f;
		theRect.height = 52.0f;
		theRect.y = 200.0f;
		// Cuts twelve digit cells, each 36 wide, on a 37-pixel pitch from x = 1, so the last one
		// starts at x = 408.
		for (int y = 0; y < 12; y++) {
			theRect.x = 1.0f + y * 37.0f;
			itsDigitSprites [y] = Sprite.Create (itsBaseTexture, theRect,
				center, ppu200, extrude, normal);
		}

		// The two result images lie side by side in the same band starting at y = 258.
		itsResultSprites [0] = Sprite.Create (itsBaseTexture,
			new Rect (2.0f, 258.0f, 508.0f, 252.0f),
			center, ppu200, extrude, normal);
		itsResultSprites [1] = Sprite.Create (itsBaseTexture,
			new Rect (514.0f, 258.0f, 508.0f, 252.0f),
			center, ppu200, extrude, normal);

		theRect.width = 28.0f;
		theRect.height = 28.0f;
		theRect.y = 42.0f;
		// Cuts five tab frames 32 pixels apart from x = 354, all nine-sliced.
		for (int y = 0; y < 5; y++) {
			theRect.x = 354.0f + y * 32.0f;
			itsTabFrameSprites [y] = Sprite.Create (itsBaseTexture, theRect,
				center, ppu200, extrude, normal, border9);
		}

		itsSliderSprites [0] = Sprite.Create (itsBaseTexture,
			new Rect (354.0f, 2.0f, 36.0f, 36.0f),
			center, ppu200, extrude, normal, border9);
		// Slots 0 and 1 hold the same sprite object.
		itsSliderSprites [1] = itsSliderSprites [0];
		itsSliderSprites [2] = Sprite.Create (itsBaseTexture,
			new Rect (396.0f, 4.0f, 32.0f, 32.0f),
			center, ppu200, extrude, normal);

		itsToggleSprites [0] = Sprite.Create (itsBaseTexture,
			new Rect (436.0f, 4.0f, 32.0f, 32.0f),
			center, ppu200, extrude, normal);
		itsToggleSprites [1] = Sprite.Create (itsBaseTexture,
			new Rect (484.0f, 12.0f, 16.0f, 16.0f),
			center, ppu200, extrude, normal);

		// Cuts three labels of 92 by 28 pixels, placed 96 pixels apart.
		itsColorToggleLabelSprites [0] = Sprite.Create (itsBaseTexture,
			new Rect (2.0f, 134.0f, 92.0f, 28.0f),
			center, ppu200, extrude, normal);
		itsColorToggleLabelSprites [1] = Sprite.Create (itsBaseTexture,
			new Rect (98.0f, 134.0f, 92.0f, 28.0f),
			center, ppu200, extrude, normal);
		itsColorToggleLabelSprites [2] = Sprite.Create (itsBaseTexture,
			new Rect (194.0f, 134.0f, 92.0f, 28.0f),
			center, ppu200, extrude, normal);

		// The UI frame and the plane sprite share the same 28-pixel size and nine-slice border.
		itsUiFrameSprite = Sprite.Create (itsBaseTexture,
			new Rect (86.0f, 34.0f, 28.0f, 28.0f),
			center, ppu200, extrude, normal, border9);

		itsColorMarkSprite =  Sprite.Create (itsBaseTexture,
			new Rect (86.0f, 66.0f, 28.0f, 12.0f),
			center, ppu200, extrude, normal);

		// Three label sprites of different widths share the row at y = 166.
		itsWinSizeLabelSprite =  Sprite.Create (itsBaseTexture,
			new Rect (2.0f, 166.0f, 220.0f, 28.0f),
			center, ppu200, extrude, normal);
		itsAudioLabelSprite =  Sprite.Create (itsBaseTexture,
			new Rect (226.0f, 166.0f, 60.0f, 28.0f),
			center, ppu200, extrude, normal);
		itsColorLabelSprite =  Sprite.Create (itsBaseTexture,
			new Rect (290.0f, 166.0f, 124.0f, 28.0f),
			center, ppu200, extrude, normal);

		itsColorGuideSprite =  Sprite.Create (itsBaseTexture,
			new Rect (306.0f, 0.0f, 30.0f, 60.0f),
			center, ppu200, extrude, normal);
		itsColorSampleSprite =  Sprite.Create (itsBaseTexture,
			new Rect (2.0f, 44.0f, 60.0f, 60.0f),
			center, ppu200, extrude, normal);

		itsTitleSprite = Sprite.Create (itsBaseTexture,
			new Rect (118.0f, 0.0f, 188.0f, 64.0f),
			center, ppu200, extrude, normal);

		itsPlaneSprite = Sprite.Create (itsBaseTexture,
			new Rect (86.0f, 2.0f, 28.0f, 28.0f),
			center, ppu200, extrude, normal, border9);
	}

	/// <summary>
	/// Each getter returns the shared array, so any change to an element is seen by every caller.
	/// </summary>
	public static Sprite[] GetLoop ()
	{
		return itsLoopSprites;
	}

	public static Sprite[] GetDigit ()
	{
		return itsDigitSprites;
	}

	public static Sprite[] GetButton ()
	{
		return itsButtonSprites;
	}

	public static Sprite[] GetColorButton ()
	{
		return itsColorButtonSprites;
	}

	public static Sprite[] GetResult ()
	{
		return itsResultSprites;
	}

	public static Sprite[] GetTabFrame ()
	{
		return itsTabFrameSprites;
	}

	public static Sprite[] GetSlider ()
	{
		return itsSliderSprites;
	}

	public static Sprite[] GetToggle ()
	{
		return itsToggleSprites;
	}

	public static Sprite[] GetColorToggleLabel ()
	{
		return itsColorToggleLabelSprites;
	}

	public static Sprite	GetUiFrame ()
	{
		return itsUiFrameSprite;
	}

	public static Sprite	GetColorMark ()
	{
		return itsColorMarkSprite;
	}

	public static Sprite	GetAudioLabel ()
	{
		return itsAudioLabelSprite;
	}

	public static Sprite	GetColorLabel ()
	{
		return itsColorLabelSprite;
	}

	public static Sprite	GetWinSizeLabel ()
	{
		return itsWinSizeLabelSprite;
	}

	public static Sprite	GetColorGuide ()
	{
		return itsColorGuideSprite;
	}

	public static Sprite	GetColorSample ()
	{
		return itsColorSampleSprite;
	}

	public static Sprite	GetTitle ()
	{
		return itsTitleSprite;
	}

	public static Sprite	GetPlane ()
	{
		return itsPlaneSprite;
	}
}
