/*
 * Keeps a group of window-size toggles in step with the screen state polled from ScreenManager,
 * and turns clicks on them into resize, full-screen, fit and reset requests. The toggle array has
 * a fixed layout: the leading entries are fixed sizes parsed from their labels in Awake, the
 * second-to-last stands for full screen, and the last is an "other size" entry shown only when the
 * window matches no listed size. The Start coroutine checks every frame and calls SetToggles when
 * ScreenManager's check count rises or its full-screen flag differs from the cached one.
 * SetOperationAvail gates all requests and the interactable state of the controls.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScreenSizeSelectorTg : MonoBehaviour
{
	[SerializeField] int itsFitScale = 1;

	[SerializeField] Toggle[] itsWindowSizeToggle;
	[SerializeField] Button itsFitWindowButton;
	[SerializeField] bool isSelfAvail;

	UiToggleSwitcher[] itsToggleSwitcher;
	UiButtonSwitcher itsFitButtonSwitcher;
	bool[] itsToggleStatus;
	/// <summary>
	/// Stays -1 until the first SetToggles, so no index passed to ResizeWindow can equal it before
	/// then.
	/// </summary>
	int itsCurrentEntry = -1;
	int itsEntryCount;
	Text itsUnknownText;
	TextMeshProUGUI itsUnknownTextTMP;
	Vector2Int[] itsWindowSizeTable;
	bool isUnknownSize;
	bool isOperationAvail;
	bool isFullScreen;



	///Private Methods

	void Awake()
	{
		// A label such as "1280×720" or "1280x720" splits into "1280" and "720".
		char[] aSeparator = { '×', 'x' };

		//Setup arrays
		itsEntryCount = itsWindowSizeToggle.Length;
		itsToggleSwitcher = new UiToggleSwitcher[itsEntryCount];
		itsToggleStatus = new bool[itsEntryCount];
		for(int o = 0; o < itsEntryCount; ++o)
		{
			itsToggleSwitcher[o] = itsWindowSizeToggle[o].GetComponent<UiToggleSwitcher>();
			itsToggleStatus[o] = false;
		}

		//Read window size from toggle label
		itsWindowSizeTable = new Vector2Int[itsEntryCount - 2];
		for(int o = 0; o < itsEntryCount - 2; ++o)
		{
			var aLabel = itsWindowSizeToggle[o].transform.Find("Label");
			var aLabelText = aLabel.GetComponent<Text>();
			string[] aText;
			if(aLabelText)
			{
				aText = aLabelText.text.Split(aSeparator);
			}
			else
			{
				aText = aLabel.GetComponent<TextMeshProUGUI>().text.Split(aSeparator);
			}
			// int.Parse throws if a label does not hold two whole numbers around a separator.
			int aSizeX = int.Parse(aText[0]);
			int aSizeY = int.Parse(aText[1]);
			itsWindowSizeTable[o] = new Vector2Int(aSizeX, aSizeY);
		}

		//Setup "unknown size" toggle
		{
			var aLabel = itsWindowSizeToggle[itsEntryCount - 1].transform.Find("Label");
			itsUnknownText = aLabel.GetComponent<Text>();
			if(!itsUnknownText)
			{
				itsUnknownTextTMP = aLabel.GetComponent<TextMeshProUGUI>();
			}
			// The "other" entry starts hidden; SetToggles shows it only when the size matches no
			// table entry.
			itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
		}

		//Select "unknown size" toggle at first
		SetStatus(itsEntryCount - 1, true);
		SetInteractable(itsEntryCount - 1, false);
	}

	System.Collections.IEnumerator Start()
	{
		// Starting at -1 makes the first poll run SetToggles for any check count of zero or more.
		int aCheckCount = -1;
		itsFitButtonSwitcher = itsFitWindowButton?.GetComponent<UiButtonSwitcher>();
		SetOperationAvail(isSelfAvail);

		for(;;)
		{
			//Update window size when check count changes
			int aCount = ScreenManager.RefCheckCount();
			// Only a rise in the count triggers an update; a full-screen change alone is handled
			// by the branch below.
			if(aCheckCount < aCount)
			{
				SetToggles();
				aCheckCount = aCount;
			}

			//Update toggles when full screen mode was changed.
			else if(isFullScreen != ScreenManager.RefFullScreen())
			{
				SetToggles();
			}

			yield return null;
		}
	}

	public void SetOperationAvail(bool theValue)
	{
		isOperationAvail = theValue;

		//Update interactable state
		for(int o = 0; o < itsEntryCount - 1; ++o)
		{
			// The selected entry stays non-interactable so it can't be picked again; the loop
			// leaves out the "other" entry, which keeps the non-interactable state set in Awake.
			SetInteractable(o, theValue && !itsToggleStatus[o]);
		}
		// The fit button is offered only while the size is unknown and ScreenManager reports the
		// window is not already fit at itsFitScale.
		bool aFitValue = theValue && isUnknownSize && !ScreenManager.GetFitState(itsFitScale);
		if(itsFitButtonSwitcher)
		{
			itsFitButtonSwitcher.SetInteractable(aFitValue);
		}
		else if(itsFitWindowButton)
		{
			itsFitWindowButton.interactable = aFitValue;
		}
	}

	void SetToggles()
	{
		//The current screen size is checked by polling when check count in ScreenManager is changed.

		Vector2Int aSize = ScreenManager.GetCurrentSize();
		isFullScreen = ScreenManager.RefFullScreen();

		//Get current screen size
		int aCurrentEntry;
		if(isFullScreen)
		{
			// Full screen wins over any size match, so a full-screen size equal to a table entry
			// still selects the full-screen toggle.
			aCurrentEntry = itsEntryCount - 2;
		}
		else
		{
			aCurrentEntry = itsEntryCount - 1;
			// The first table entry equal to the size wins; with no match the entry stays on
			// "other".
			for(int o = 0; o < itsEntryCount - 2; ++o)
			{
				if(itsWindowSizeTable[o] == aSize)
				{
					aCurrentEntry = o;
					break;
				}
			}
		}
		itsCurrentEntry = aCurrentEntry;

		//Update toggles
		for(int o = 0; o < itsEntryCount - 1; ++o)
		{
			// At most one of the listed toggles ends up on; when the entry is "other", all of them
			// are off.
			itsToggleStatus[o] = (o == itsCurrentEntry);
			SetStatus(o, itsToggleStatus[o]);
			SetInteractable(o, isOperationAvail && !itsToggleStatus[o]);
		}

		//"other sizes"
		if(itsCurrentEntry == itsEntryCount - 1)
		{
			//Show "other"
			if(!isUnknownSize)
			{
				isUnknownSize = true;
				itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(true);
			}
			if(itsUnknownText)
			{
				// A 1366 by 768 window not in the table shows as "1366×768*".
				itsUnknownText.text = aSize[0] + "×" + aSize[1] + "*";
			}
			else
			{
				itsUnknownTextTMP.text = aSize[0] + "×" + aSize[1] + "*";
			}

			//Enable "fit window" button
			bool aFitValue = !ScreenManager.GetFitState(itsFitScale);
			if(itsFitButtonSwitcher)
			{
				itsFitButtonSwitcher.SetInteractable(aFitValue);
			}
			else if(itsFitWindowButton)
			{
				itsFitWindowButton.interactable = aFitValue;
			}
		}

		//Others
		else
		{
			//Hide "other"
			if(isUnknownSize)
			{
				isUnknownSize = false;
				if(itsUnknownText)
				{
					// The label is cleared before the entry is hidden again.
					itsUnknownText.text = "";
				}
				else
				{
					itsUnknownTextTMP.text = "";
				}
				itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
			}

			//Disable "fit window" button
			if(itsFitButtonSwitcher)
			{
				itsFitButtonSwitcher.SetInteractable(false);
			}
			else if(itsFitWindowButton)
			{
				itsFitWindowButton.interactable = false;
			}
		}
	}



	///Exported members

	public void ResizeWindow(int theIndex)
	{
		if(isOperationAvail)
		{
			// Toggles report both turning on and off, so only a toggle that just turned on and
			// differs from the current entry acts. It is then switched back off right away; its on
			// state is restored only by a later SetToggles, once the size actually matches.
			if(itsWindowSizeToggle[theIndex].isOn && theIndex != itsCurrentEntry)
			{
				//Turn off yourself
				SetStatus(theIndex, false);

				//Resize window with current fit scale
				if(Application.isEditor)
				{
					// In the editor the request is only logged, not sent to ScreenManager.
					print("Resize Window " + itsCurrentEntry + " to " + theIndex);
				}
				else if(theIndex < itsEntryCount - 2)
				{
					// Fixed-size entries resize to the size read from their label.
					ScreenManager.ResizeWindow(itsWindowSizeTable[theIndex]);
				}
				else if(theIndex == itsEntryCount - 2)
				{
					//FullScreen
					ScreenManager.FullScreenWindow(itsFitScale);
				}
			}
		}
	}

	public void FitWindow()
	{
		if(isOperationAvail)
		{
			if(Application.isEditor)
			{
				print("FitWindow");
			}
			else
			{
				// Fitting uses the same itsFitScale as full screen and the fit-state check.
				ScreenManager.FitWindow(itsFitScale);
			}
		}
	}

	public void ResetWindow()
	{
		if(isOperationAvail)
		{
			if(Application.isEditor)
			{
				print("ResetWindow");
			}
			else
			{
				ScreenManager.ResetWindow();
			}
		}
	}

	void SetInteractable(int theIndex, bool theValue)
	{
		// A UiToggleSwitcher also updates the cursor type; without one the Toggle is set directly.
		if(itsToggleSwitcher[theIndex])
		{
			itsToggleSwitcher[theIndex].SetInteractable(theValue);
		}
		else
		{
			itsWindowSizeToggle[theIndex].interactable = theValue;
		}
	}

	void SetStatus(int theIndex, bool theValue)
	{
		if(itsToggleSwitcher[theIndex])
		{
			itsToggleSwitcher[theIndex].SetIsOn(theValue);
		}
		else
		{
			// SetIsOnWithoutNotify skips onValueChanged, so setting state from code raises no
			// resize request.
			itsWindowSizeToggle[theIndex].SetIsOnWithoutNotify(theValue);
		}
	}
}
