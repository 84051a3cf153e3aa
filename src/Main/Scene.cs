// The start program's scene, built in code as the game's Unity scene would have held it (no scene file):
// the objects, their components, serialized fields and event wiring. The art is blank placeholder
// textures of the sizes the code cuts from, the sounds named placeholder clips. The field is in world
// units (a cell a unit); the canvas in pixels of the 1280×720 window, 24 pixels a unit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Holds every root in creation order; Find and the final activation both walk it.
	/// </summary>
	static readonly List<GameObject> itsRoots = new List<GameObject>();

	public static GameObject Find(string theName)
	{
		// Searches depth-first through each root, inactive objects included, and matches by name
		// only. A repeated name such as Background gives the first one reached, and null comes
		// back when none matches.
		return itsRoots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).FirstOrDefault(t => t.gameObject.name == theName)?.gameObject;
	}

	//A root is built inactive and activated once whole, in the order the roots were made
	static GameObject Node(string theName, Transform theParent, float x = 0f, float y = 0f, float z = -1f)
	{
		var aObject = new GameObject(theName);
		if(theParent == null)
		{
			// Held inactive because AddComponent on an active object wakes its scripts at once,
			// before Set has filled their serialized fields. Children of an inactive root stay
			// asleep too.
			aObject.SetActive(false);
			itsRoots.Add(aObject);
		}
		aObject.transform.SetParent(theParent);
		// Set after parenting: z defaults to -1, one local unit nearer the camera than the parent.
		aObject.transform.localPosition = new Vector3(x, y, z);
		return aObject;
	}

	static void Set(object theComponent, string theField, object theValue)
	{
		// Reaches private fields declared on the component's own type. A name with no such field
		// leaves GetField null, and SetValue then throws.
		theComponent.GetType().GetField(theField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(theComponent, theValue);
	}

	static Image Picture(string theName, Transform theParent, float x, float y)
	{
		return Node(theName, theParent, x, y).AddComponent<Image>();
	}

	static Transform Panel(string theName, Transform theParent, bool isBlocking = false)
	{
		var aPanel = Picture(theName, theParent, 0f, 0f).gameObject;
		if(isBlocking)
		{
			//In front of the canvas's other children, as the last sibling would be drawn
			aPanel.transform.localPosition = new Vector3(0f, 0f, -2f);
			// Spans far beyond the 1280-pixel canvas. Having no MouseClickReceiver, it swallows
			// clicks aimed at anything behind the open panel.
			aPanel.AddComponent<BoxCollider2D>().size = new Vector2(4000f, 4000f);
		}
		// Every panel starts hidden, so the scripts in its subtree wake only when it is first
		// shown.
		aPanel.SetActive(false);
		return aPanel.transform;
	}

	static UiButtonSwitcher Press(string theName, Transform theParent, float x, float y, Action theAction)
	{
		var aObject = Picture(theName, theParent, x, y).gameObject;
		var aButton = aObject.AddComponent<Button>();
		// Starts not interactable, so Program.Use refuses it until a script turns it on.
		aButton.interactable = false;
		aButton.onClick.AddListener(theAction);
		// The controllers' fields receive the switcher, not the Button.
		return aObject.AddComponent<UiButtonSwitcher>();
	}

	static Toggle Switch(string theName, Transform theParent, float x, float y, Action<bool> theAction)
	{
		var aObject = Node(theName, theParent, x, y);
		var aToggle = aObject.AddComponent<Toggle>();
		// The toggle's new state is passed in, though the listeners given here ignore it.
		aToggle.onValueChanged.AddListener(theAction);
		aObject.AddComponent<UiToggleSwitcher>();
		Picture("Checkmark", Picture("Background", aObject.transform, 0f, 0f).transform, 0f, 0f);
		return aToggle;
	}

	static Slider Slide(string theName, Transform theParent, float y, float theMax, Action<float> theAction)
	{
		var aObject = Node(theName, theParent, 0f, y);
		Picture("Background", aObject.transform, 0f, 0f);
		Picture("Fill", Node("Fill Area", aObject.transform).transform, 0f, 0f);
		Picture("Handle", Node("Handle Slide Area", aObject.transform).transform, 0f, 0f);
		var aSlider = aObject.AddComponent<Slider>();
		aSlider.maxValue = theMax;
		// Whole numbers only, up to theMax: 15 for each colour channel, 1000 for the volume.
		aSlider.wholeNumbers = true;
		aSlider.interactable = false;
		aSlider.onValueChanged.AddListener(theAction);
		return aSlider;
	}

	public static void Build()
	{
		var aMaster = Node("GameMaster", null);
		Set(aMaster.AddComponent<GameSpriteProvider>(), "itsBaseTexture", new Texture2D(1024, 512) { name = "BaseTexture" });
		var aMasterController = aMaster.AddComponent<GameMasterController>();
		Set(aMaster.AddComponent<MouseClickDispatcher>(), "itsCursorTexture",
			Enumerable.Range(0, 4).Select(o => new Texture2D(32, 32) { name = "Cursor" + o }).ToArray());
		aMaster.AddComponent<AudioSource>();
		var aClipPlayer = aMaster.AddComponent<AudioClipPlayer>();
		foreach(var aName in new[] { "Loop", "Clear", "Deadend", "Undo", "Redo", "Beep" })
		{
			// Field names are built from the name, so Loop fills itsLoopClip and itsLoopVolume,
			// each volume 0.5.
			Set(aClipPlayer, "its" + aName + "Clip", new AudioClip { name = aName });
			Set(aClipPlayer, "its" + aName + "Volume", 0.5f);
		}

		// Half-height 15 shows 30 units over the 720-pixel window, which is 24 pixels a unit and
		// matches the canvas scale.
		Node("Main Camera", null, 0f, 0f, -10f).AddComponent<Camera>().orthographicSize = 15f;

		// Offset by -11.5 so that cell positions 0 to 23 centre the 24-cell field on the origin.
		var aField = Node("GameField", null, -11.5f, -11.5f, 0f);
		var aFieldController = aField.AddComponent<GameFieldController>();
		aField.AddComponent<MouseWheelInput>();
		var aCell = Node("GameCell", Node("CellHub", aField.transform, 0f, 0f, 0f).transform, 0f, 0f, 0f);
		aCell.AddComponent<GameCellController>();
		Node("CellFace", aCell.transform, 0f, 0f, 0f).AddComponent<SpriteRenderer>();
		for(int o = 0; o < 4; ++o)
		{
			//0 top-right, 1 bottom-right, 2 bottom-left, 3 top-left corner
			var aCollider = Node("Collider" + o, aCell.transform, o < 2 ? 0.5f : -0.5f, o % 3 == 0 ? 0.5f : -0.5f, 0f);
			// Each collider is centred on its corner point, so it reaches a quarter unit into the
			// cells around that corner.
			aCollider.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			aCollider.AddComponent<MouseClickReceiver>();
			aCollider.AddComponent<ClickLink>();
		}
		// Sits at the field's centre, half a unit in front of the cells, covering all 24×24. It
		// has no receiver, so once shown it swallows clicks on the field.
		var aShield = Node("ClickShield", aField.transform, 11.5f, 11.5f, -0.5f);
		aShield.AddComponent<BoxCollider2D>().size = new Vector2(24f, 24f);
		aShield.SetActive(false);

		var aCanvas = Node("Canvas", null, 0f, 0f, -2f);
		var aCanvasT = aCanvas.transform;
		// 24 canvas pixels make one world unit, and the canvas at z -2 lies in front of the field.
		aCanvasT.localScale = new Vector3(1f / 24f, 1f / 24f, 1f / 24f);
		aCanvas.AddComponent<GameUiSetup>();
		var aHelp = aCanvas.AddComponent<HelpManager>();
		var aTabs = aCanvas.AddComponent<UiTabButton>();
		var aSetting = aCanvas.AddComponent<SettingManager>();
		var aColorSetting = aCanvas.AddComponent<GameColorSetting>();
		var aPicker = aCanvas.AddComponent<UiColorPicker>();
		var aVolume = aCanvas.AddComponent<AudioVolumeManager>();
		var aVolumeSetting = aCanvas.AddComponent<AudioVolumeSettingSd>();
		aCanvas.AddComponent<AudioSource>().clip = new AudioClip { name = "LoopTest" };
		// The LoopAudio finds the AudioSource added just above, the only one on the canvas.
		Set(aCanvas.AddComponent<LoopAudio>(), "itsVolume", 0.5f);
		var aSizeSelector = aCanvas.AddComponent<ScreenSizeSelectorTg>();

		Picture("GameTitle", aCanvasT, -470f, 300f);
		Node("GameVersion", aCanvasT, -470f, 250f).AddComponent<TextMeshProUGUI>();
		var aCount = Node("LoopCount", aCanvasT, -470f, 150f);
		aCount.AddComponent<NumberDisplay>();
		for(int o = 0; o < 3; ++o)
		{
			// Placed left to right, so child order runs from the highest digit to the ones, as
			// NumberDisplay reads it.
			Picture("Digit" + o, aCount.transform, 40f * o - 40f, 0f);
		}
		var aGuide = Node("ColorGuide", aCanvasT, -470f, 50f).transform;
		for(int o = 0; o < 6; ++o)
		{
			Picture("Color" + o, aGuide, 30f * o - 75f, 0f);
		}
		var aResult = Picture("Result", aCanvasT, 0f, 0f);
		aResult.enabled = false;
		aResult.gameObject.AddComponent<ResultDisplay>();
		Set(aMasterController, "itsGameField", aFieldController);
		Set(aMasterController, "itsQuitButton", Press("QuitButton", aCanvasT, 470f, 300f, aMasterController.CommandQuit));
		Set(aMasterController, "itsHelpButton", Press("HelpButton", aCanvasT, 470f, 230f, aHelp.OpenHelp));
		Set(aMasterController, "itsStartButton", Press("StartButton", aCanvasT, 470f, 160f, aFieldController.CommandStart));
		// OpenSetting's index picks the page: 0 audio, 1 window size, 2 colour.
		Set(aMasterController, "itsColorButton", Press("ColorButton", aCanvasT, 470f, 90f, () => aSetting.OpenSetting(2)));
		Set(aMasterController, "itsAudioButton", Press("AudioButton", aCanvasT, 470f, 20f, () => aSetting.OpenSetting(0)));
		Set(aMasterController, "itsWinSizeButton", Press("WinSizeButton", aCanvasT, 470f, -50f, () => aSetting.OpenSetting(1)));
		Set(aFieldController, "itsLoopCountDisplay", aCount.GetComponent<NumberDisplay>());
		Set(aFieldController, "itsResultDisplay", aResult.GetComponent<ResultDisplay>());
		Set(aFieldController, "itsTopButton", Press("NavTopButton", aCanvasT, 380f, -250f, aFieldController.NavTop));
		Set(aFieldController, "itsPrevButton", Press("NavPrevButton", aCanvasT, 440f, -250f, aFieldController.NavPrev));
		Set(aFieldController, "itsNextButton", Press("NavNextButton", aCanvasT, 500f, -250f, aFieldController.NavNext));
		Set(aFieldController, "itsLastButton", Press("NavLastButton", aCanvasT, 560f, -250f, aFieldController.NavLast));

		var aHelpPanel = Panel("HelpPanel", aCanvasT, true);
		Picture("HelpFrame", aHelpPanel, 0f, 0f);
		var aTabButtons = new UiButtonSwitcher[4];
		for(int o = 0; o < 4; ++o)
		{
			// A copy is made on each pass, since the lambdas would otherwise all share the one
			// loop variable and see 4.
			int aTab = o;
			aTabButtons[o] = Press("PageButton" + (o + 1), aHelpPanel, 130f * o - 200f, 240f, () => aTabs.TabClick(aTab));
			Picture("PageLabel" + (o + 1), aHelpPanel, 130f * o - 200f, 240f);
		}
		Set(aTabs, "itsTabButton", aTabButtons);
		Set(aHelp, "itsCloseButton", Press("CloseButton", aHelpPanel, 560f, 300f, aHelp.CloseHelp));
		Set(aHelp, "itsAlphaTexture", new Texture2D(1024, 1024) { name = "HelpTexture" });
		Picture("HelpContent", aHelpPanel, 0f, -30f);
		Picture("HelpLabel", aHelpPanel, 0f, 310f);

		var aSettingPanel = Panel("SettingPanel", aCanvasT, true);
		var aColorPanel = Panel("ColorSetting", aSettingPanel);
		Picture("ColorLabel", aColorPanel, 0f, 250f);
		for(int o = 0; o < 3; ++o)
		{
			int aSet = o;
			// The toggle's own value is ignored; clicking picks colour set 0 to 2 by the toggle's
			// position.
			Picture("LabelImage", Switch("ColorToggle" + (o + 1), aColorPanel, 200f * o - 200f, 150f, v => aColorSetting.ChangeColorSet(aSet)).transform, 60f, 0f);
		}
		var aSamples = Picture("SampleBack", aColorPanel, 0f, 0f).transform;
		for(int o = 0; o < 6; ++o)
		{
			var aSample = Picture("ColorSample" + o, aSamples, 40f * o - 100f, 0f).gameObject;
			aSample.AddComponent<CircleCollider2D>().radius = 15f;
			aSample.AddComponent<MouseClickReceiver>();
			// Ids run 0 to 5 in the order the samples are laid out.
			Set(aSample.AddComponent<ColorSelectSwitch>(), "itsId", o);
		}
		Set(aColorSetting, "itsColorGuide", aGuide);
		var aPickerPanel = Panel("ColorPicker", aColorPanel);
		aPickerPanel.localPosition = new Vector3(0f, -120f, -1f);
		Picture("ColorMark", aPickerPanel, -100f, 150f).gameObject.AddComponent<ColorMarkAction>();
		Set(aPicker, "itsSlider", new[] {
			Slide("ColorSliderR", aPickerPanel, 0f, 15f, aPicker.ChangeRed),
			Slide("ColorSliderG", aPickerPanel, -50f, 15f, aPicker.ChangeGreen),
			Slide("ColorSliderB", aPickerPanel, -100f, 15f, aPicker.ChangeBlue) });
		var aCloseC = Press("CloseButtonC", aColorPanel, 560f, 300f, aSetting.CloseSetting);

		var aAudioPanel = Panel("AudioSetting", aSettingPanel);
		Picture("AudioLabel", aAudioPanel, 0f, 250f);
		Set(aVolume, "itsPrefsKey", "UserPrefs_AudioVolume");
		Set(aVolume, "itsDefaultPosition", 800);
		Set(aVolumeSetting, "itsAudioVolumeSlider", Slide("AudioVolumeSlider", aAudioPanel, 100f, 1000f, aVolumeSetting.ChangeAudioVolume));
		Set(aVolumeSetting, "itsAudioVolumeDisplay", Node("AudioVolumeValue", aAudioPanel, 250f, 100f).AddComponent<Text>());
		var aCloseA = Press("CloseButtonA", aAudioPanel, 560f, 300f, aSetting.CloseSetting);

		var aSizePanel = Panel("WinSizeSetting", aSettingPanel);
		Picture("WinSizeLabel", aSizePanel, 0f, 250f);
		string[] aNames = { "WinSize1", "WinSize2", "WinSize3", "FullScreen", "OtherSize" };
		string[] aLabels = { "960×540", "1280×720", "1600×900", "Full screen", "" };
		var aSizeToggles = new Toggle[5];
		for(int o = 0; o < 5; ++o)
		{
			int aIndex = o;
			// Rows are 60 pixels apart, from y 150 down to -90.
			aSizeToggles[o] = Switch(aNames[o], aSizePanel, -200f, 150f - 60f * o, v => aSizeSelector.ResizeWindow(aIndex));
			Node("Label", aSizeToggles[o].transform, 60f, 0f).AddComponent<Text>().text = aLabels[o];
		}
		Set(aSizeSelector, "itsWindowSizeToggle", aSizeToggles);
		Set(aSizeSelector, "itsFitWindowButton", Press("FitButton", aSizePanel, 200f, 0f, aSizeSelector.FitWindow).GetComponent<Button>());
		// Unlike the other buttons, Reset is usable from the start, and its switcher is kept
		// nowhere.
		Press("ResetButton", aSizePanel, 200f, -70f, aSizeSelector.ResetWindow).GetComponent<Button>().interactable = true;
		var aCloseW = Press("CloseButtonW", aSizePanel, 560f, 300f, aSetting.CloseSetting);
		// Listed in OpenSetting's index order: audio, window size, colour.
		Set(aSetting, "itsCloseButton", new[] { aCloseA, aCloseW, aCloseC });

		var aFader = Node("Fader", null, 0f, 0f, -10f);
		aFader.transform.localScale = aCanvasT.localScale;
		aFader.AddComponent<Image>().color = new Color(0f, 0f, 0f);
		// At z -10 the fader lies in front of the canvas and field. Its collider has no receiver,
		// so while the fader is active it takes the clicks.
		aFader.AddComponent<BoxCollider2D>().size = new Vector2(4000f, 4000f);
		aFader.AddComponent<GlobalFader>();
		aFader.AddComponent<FaderSpriteSetup>();

		foreach(var aRoot in itsRoots)
		{
			aRoot.SetActive(true);
		}
	}
}
