/*
 * Skins the settings panel and its three sub-panels with sprites at startup, then opens one
 * sub-panel at a time by index: 0 audio, 1 window size, 2 color. Opening enables the matching
 * component's controls and that sub-panel's close button. Closing disables them in reverse order
 * and resets the selected index to -1. CloseSetting uses the index stored by OpenSetting, so the
 * two must be called in pairs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour
{
	/// <summary>
	/// Indexed by setting type like itsSubPanel, so element 0 must be the audio close button, 1 the
	/// window size one and 2 the color one.
	/// </summary>
	[SerializeField]
	private UiButtonSwitcher[]	itsCloseButton	= new UiButtonSwitcher[3] {null,null,null};
	/// <summary>
	/// Filled in Awake in the order audio, window size, color, matching the switch cases below.
	/// </summary>
	private	GameObject[]		itsSubPanel	= new GameObject[3];
	/// <summary>
	/// -1 marks that no sub-panel is open; OpenSetting sets the index and CloseSetting restores -1.
	/// </summary>
	private int	itsSettingType	= -1;
	private GameObject	itsPanel;


	private GameColorSetting	itsColorSetting;
	private AudioVolumeSettingSd	itsAudioVolumeSetting;
	private ScreenSizeSelectorTg	itsWinSizeSelector;

	private void Awake()
	{
		var theButtonSprites= GameSpriteProvider.GetButton();
		var theToggleSprites= GameSpriteProvider.GetToggle();
		var theSliderSprites= GameSpriteProvider.GetSlider();
		var theColorLabel	= GameSpriteProvider.GetColorToggleLabel();
		var theUiFrame		= GameSpriteProvider.GetUiFrame();

		// Sub-panels are looked up by child name, so renaming a child in the scene breaks this
		// lookup.
		var PanelBack	= transform.Find("SettingPanel");
		var C_Panel = PanelBack.Find("ColorSetting");
		var C_Back	= C_Panel.Find("SampleBack");
		var C_Color	= C_Panel.Find("ColorPicker");
		var A_Panel	= PanelBack.Find("AudioSetting");
		var W_Panel	= PanelBack.Find("WinSizeSetting");

		itsPanel = PanelBack.gameObject;
		itsSubPanel[0] = A_Panel.gameObject;
		itsSubPanel[1] = W_Panel.gameObject;
		itsSubPanel[2] = C_Panel.gameObject;

		PanelBack.GetComponent<Image>().sprite = GameSpriteProvider.GetPlane();

		// C_Setting;
		C_Panel.GetComponent<Image>().sprite = theUiFrame;
		C_Panel.Find("ColorLabel").GetComponent<Image>().sprite = GameSpriteProvider.GetColorLabel();
		C_Panel.Find("ColorToggle1").Find("LabelImage").GetComponent<Image>().sprite = theColorLabel[0];
		C_Panel.Find("ColorToggle2").Find("LabelImage").GetComponent<Image>().sprite = theColorLabel[1];
		C_Panel.Find("ColorToggle3").Find("LabelImage").GetComponent<Image>().sprite = theColorLabel[2];
		UiSpriteUtil.SetupTogglesT(C_Panel,  theToggleSprites);
		C_Back.GetComponent<Image>().sprite = GameSpriteProvider.GetPlane();
		C_Back.Find("ColorSample0").GetComponent<Image>().sprite = GameSpriteProvider.GetColorSample();
		C_Back.Find("ColorSample1").GetComponent<Image>().sprite = GameSpriteProvider.GetColorSample();
		C_Back.Find("ColorSample2").GetComponent<Image>().sprite = GameSpriteProvider.GetColorSample();
		C_Back.Find("ColorSample3").GetComponent<Image>().sprite = GameSpriteProvider.GetColorSample();
		C_Back.Find("ColorSample4").GetComponent<Image>().sprite = GameSpriteProvider.GetColorSample();
		C_Back.Find("ColorSample5").GetComponent<Image>().sprite = GameSpriteProvider.GetColorSample();
		C_Color.GetComponent<Image>().sprite = theUiFrame;
		C_Color.Find("ColorMark").GetComponent<Image>().sprite = GameSpriteProvider.GetColorMark();
		UiSpriteUtil.SetupSliderT(C_Color.Find("ColorSliderR"), theSliderSprites);
		UiSpriteUtil.SetupSliderT(C_Color.Find("ColorSliderG"), theSliderSprites);
		UiSpriteUtil.SetupSliderT(C_Color.Find("ColorSliderB"), theSliderSprites);
		UiSpriteUtil.SetupButtonS(C_Panel.Find("CloseButtonC"), theButtonSprites, 28);

		// A_Setting
		A_Panel.GetComponent<Image>().sprite = theUiFrame;
		A_Panel.Find("AudioLabel").GetComponent<Image>().sprite = GameSpriteProvider.GetAudioLabel();
		UiSpriteUtil.SetupSliderT(A_Panel.Find("AudioVolumeSlider"), theSliderSprites);
		UiSpriteUtil.SetupButtonS(A_Panel.Find("CloseButtonA"), theButtonSprites, 28);

		// W_Setting
		W_Panel.GetComponent<Image>().sprite = theUiFrame;
		W_Panel.Find("WinSizeLabel").GetComponent<Image>().sprite = GameSpriteProvider.GetWinSizeLabel();
		UiSpriteUtil.SetupTogglesT(W_Panel,  theToggleSprites);
		UiSpriteUtil.SetupButtonS(W_Panel.Find("CloseButtonW"), theButtonSprites, 28);

		// Components are fetched from this same object, so GameColorSetting, AudioVolumeSettingSd
		// and ScreenSizeSelectorTg must sit beside this one.
		itsColorSetting = GetComponent<GameColorSetting>();
		itsAudioVolumeSetting = GetComponent<AudioVolumeSettingSd>();
		itsWinSizeSelector = GetComponent<ScreenSizeSelectorTg>();
	}

	/// <summary>
	/// theType must be 0, 1 or 2, since it indexes both three-element arrays.
	/// </summary>
	public void OpenSetting(int theType)
	{
		itsSettingType = theType;
		itsPanel.SetActive(true);
		// Only the panel and the chosen sub-panel are activated; the other sub-panels keep
		// whatever state they had.
		itsSubPanel[itsSettingType].SetActive(true);
		switch ( itsSettingType ) {
		case 0:	itsAudioVolumeSetting.SetOperationAvail(true);	break;
		case 1:		itsWinSizeSelector.SetOperationAvail(true);	break;
		case 2:		itsColorSetting.StartSetting();				break;
		}
		itsCloseButton[itsSettingType].SetInteractable(true);
	}

	public void CloseSetting()
	{
		// The close button is disabled before the component is stopped and the panels are hidden,
		// the reverse of the opening order.
		itsCloseButton[itsSettingType].SetInteractable(false);
		switch ( itsSettingType ) {
		case 0:	itsAudioVolumeSetting.SetOperationAvail(false);break;
		case 1:		itsWinSizeSelector.SetOperationAvail(false);break;
		case 2:		itsColorSetting.StopSetting();				break;
		}
		itsPanel.SetActive(false);
		itsSubPanel[itsSettingType].SetActive(false);
		// Reset so the state again shows that no sub-panel is open.
		itsSettingType = -1;
	}
}
