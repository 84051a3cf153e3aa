/*
 * Keeps three six-color palettes, two fixed and one user-edited, plus the choice among them, all
 * stored in PlayerPrefs, and pushes the chosen palette to GameCellController. Awake loads and
 * applies them; Start wires the panel's toggles, guide and sample images, slot switches and the
 * UiColorPicker. StartSetting and StopSetting bracket an editing session in which, for the custom
 * palette, the picker edits one slot at a time through AdjustColor. Cells are repainted in Awake
 * and StopSetting.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameColorSetting: MonoBehaviour
{
	UiToggleSwitcher[]	itsColorToggle = new UiToggleSwitcher[3];
	Image[]	itsGuideImage = new Image[6];
	Image[]	itsSampleImage = new Image[6];
	ColorSelectSwitch[]	itsSelectSwitch = new ColorSelectSwitch[6];
	[SerializeField] Transform itsColorGuide;

	Color[]	itsColor = new Color[6];
	Color[][]	itsColorTable = new Color[3][];
	readonly string	itsPrefsKeyS = "UserPrefs_ColorSet";
	readonly string[] itsPrefsKeyN = new string[6]{
		"UserPrefs_Color_0", 
		"UserPrefs_Color_1", 
		"UserPrefs_Color_2", 
		"UserPrefs_Color_3", 
		"UserPrefs_Color_4", 
		"UserPrefs_Color_5", 
	};

	UiColorPicker	itsColorPicker;
	GameObject		itsPickerObject;
	ColorMarkAction	itsColorMark;

	int itsColorIndex;
	int itsAdjustIndex;

	void Awake()
	{
		itsColorTable[0] = new Color[6];
		itsColorTable[0][0] = new Color( 255f / 255f,   0f /255f,   0f /255f );
		itsColorTable[0][1] = new Color( 221f / 255f, 204f /255f,   0f /255f );
		itsColorTable[0][2] = new Color(  51f / 255f, 170f /255f,   0f /255f );
		itsColorTable[0][3] = new Color(   0f / 255f, 221f /255f, 221f /255f );
		itsColorTable[0][4] = new Color(  51f / 255f, 102f /255f, 255f /255f );
		itsColorTable[0][5] = new Color( 238f / 255f,   0f /255f, 255f /255f );
		itsColorTable[1] = new Color[6];
		itsColorTable[1][0] = new Color( 255f / 255f,   0f /255f,   0f /255f );
		itsColorTable[1][1] = new Color( 255f / 255f, 255f /255f,   0f /255f );
		itsColorTable[1][2] = new Color(   0f / 255f, 255f /255f,   0f /255f );
		itsColorTable[1][3] = new Color(   0f / 255f, 255f /255f, 255f /255f );
		itsColorTable[1][4] = new Color(   0f / 255f,   0f /255f, 255f /255f );
		itsColorTable[1][5] = new Color( 255f / 255f,   0f /255f, 255f /255f );
		itsColorTable[2] = new Color[6];
		for( int i = 0; i < 6; i++ ) {
			// Stored colors are hex without '#', as CloseColorPicker writes them; a missing key
			// yields "x", which fails to parse, so that slot falls back to palette 0.
			if( ColorUtility.TryParseHtmlString( "#" + PlayerPrefs.GetString(itsPrefsKeyN[i], "x"), out var aColor) ) {
				itsColorTable[2][i] = aColor;
			} else {
				itsColorTable[2][i] = itsColorTable[0][i];
			}
		}

		// An out-of-range stored choice falls back to palette 0.
		itsColorIndex = PlayerPrefs.GetInt(itsPrefsKeyS, 0);
		if( itsColorIndex < 0 || 2 < itsColorIndex ) {
			itsColorIndex = 0;
		}
		GameCellController.SetColor( itsColorTable[itsColorIndex] );
	}

	void Start()
	{
		Transform aSettingT = transform.Find("SettingPanel");

		Transform aColorSettingT = aSettingT.Find("ColorSetting");
		Transform aColorSampleT = aColorSettingT.Find("SampleBack");
		Transform aColorPickerT = aColorSettingT.Find("ColorPicker");

		itsColorToggle[0] = aColorSettingT.Find("ColorToggle1").GetComponent<UiToggleSwitcher>();
		itsColorToggle[1] = aColorSettingT.Find("ColorToggle2").GetComponent<UiToggleSwitcher>();
		itsColorToggle[2] = aColorSettingT.Find("ColorToggle3").GetComponent<UiToggleSwitcher>();

		SetToggles();

		for( int i = 0; i < 6; i++ ) {
			string aIndex = i.ToString("D1");
			itsGuideImage[i] = itsColorGuide.Find("Color" + aIndex).GetComponent<Image>();
			var aSampleT = aColorSampleT.Find("ColorSample" + aIndex);
			itsSelectSwitch[i] = aSampleT.GetComponent<ColorSelectSwitch>();
			itsSelectSwitch[i].SetDelegate( SelectorClicked );
			itsSampleImage[i] = aSampleT.GetComponent<Image>();

			itsGuideImage[i].color = itsColorTable[itsColorIndex][i];
			itsSampleImage[i].color = itsColorTable[itsColorIndex][i];
		}

		itsColorPicker = GetComponent<UiColorPicker>();
		itsColorPicker.SetDelegate( AdjustColor );
		itsPickerObject = aColorPickerT.gameObject;
		itsColorMark = aColorPickerT.Find("ColorMark").GetComponent<ColorMarkAction>();
	}

	public void StartSetting()
	{
		if( itsColorIndex == 2 ) {
			OpenColorPicker();
		}
	}

	/// <summary>
	/// Closing the picker here also saves the six custom colors.
	/// </summary>
	public void StopSetting()
	{
		PlayerPrefs.SetInt( itsPrefsKeyS, itsColorIndex );
		GameCellController.SetColor( itsColorTable[itsColorIndex] );

		if( itsColorIndex == 2 ) {
			CloseColorPicker();
		}
	}

	/// <summary>
	/// Opens the picker when entering palette 2 and closes it, which saves the custom colors, when
	/// leaving it.
	/// </summary>
	public void ChangeColorSet( int theValue )
	{
		if( theValue != itsColorIndex ) {
			if( theValue == 2 ) {
				OpenColorPicker();
			} else if( itsColorIndex == 2 ) {
				CloseColorPicker();
			}

			itsColorIndex = theValue;
			for( int i = 0; i < 6; i++ ) {
				itsGuideImage[i].color = itsColorTable[itsColorIndex][i];
				itsSampleImage[i].color = itsColorTable[itsColorIndex][i];
			}
			SetToggles();
		}
	}

	void OpenColorPicker()
	{
		itsColorPicker.StartSetting( itsColorTable[2][itsAdjustIndex] );
		itsPickerObject.SetActive( true );
		SetSelector();
	}

	/// <summary>
	/// ToHtmlStringRGB drops alpha and the '#', matching how Awake reads the colors back.
	/// </summary>
	void CloseColorPicker()
	{
		itsPickerObject.SetActive( false );
		itsColorPicker.StopSetting();
		for( int i = 0; i < 6; i++ ) {
			PlayerPrefs.SetString( itsPrefsKeyN[i], ColorUtility.ToHtmlStringRGB(itsColorTable[2][i]) );
		}
	}

	/// <summary>
	/// Acts only for the custom palette and a different slot; the picker is stopped before
	/// restarting on the new slot's color.
	/// </summary>
	void SelectorClicked( int theId )
	{
		if( itsColorIndex == 2 && theId != itsAdjustIndex ) {
			itsColorPicker.StopSetting();
			itsAdjustIndex = theId;
			itsColorPicker.StartSetting( itsColorTable[2][itsAdjustIndex] );
			SetSelector();
		}
	}

	void SetSelector()
	{
		for( int i = 0; i < 6; i++ ) {
			itsSelectSwitch[i].SetActive( !(i == itsAdjustIndex) );
		}
		itsColorMark.SetPosition( itsAdjustIndex );
	}

	void SetToggles()
	{
		// The chosen toggle is on and not interactable, so it can't be turned off directly; the
		// others stay clickable.
		for( int i = 0; i < 3; i++ ) {
			if( i == itsColorIndex ) {
				itsColorToggle[i].SetIsOn( true );
				itsColorToggle[i].SetInteractable( false );
			} else {
				itsColorToggle[i].SetIsOn( false );
				itsColorToggle[i].SetInteractable( true );
			}
		}
	}

	/// <summary>
	/// Edits reach palette 2 and the panel images at once; cells are repainted only when
	/// StopSetting calls GameCellController.SetColor.
	/// </summary>
	void AdjustColor( Color theColor )
	{
		itsColorTable[2][itsAdjustIndex] = theColor;
		itsGuideImage[itsAdjustIndex].color = theColor;
		itsSampleImage[itsAdjustIndex].color = theColor;
	}
}
