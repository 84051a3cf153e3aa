/*
 * Runs a row of tab buttons where only the selected tab is non-interactable and reports each tab
 * change through a delegate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiTabButton : MonoBehaviour
{
	[SerializeField] UiButtonSwitcher[] itsTabButton;
	[SerializeField] int itsInitTab;

	int itsCurrentTab;
	int itsTabCount;
	Action<int> itsSelectSignal;

	void Awake()
	{
		itsTabCount = itsTabButton.Length;
		itsCurrentTab = itsInitTab;
	}

	void Start()
	{
		for(int o = 0; o < itsTabCount; ++o)
		{
			itsTabButton[o].SetInteractable(o != itsCurrentTab);
		}
	}

	public void TabClick(int theTab)
	{
		if(theTab != itsCurrentTab)
		{
			// The old tab becomes clickable again before the new one is locked; the delegate must
			// be set first.
			itsTabButton[itsCurrentTab].SetInteractable(true);
			itsTabButton[theTab].SetInteractable(false);
			itsCurrentTab = theTab;
			itsSelectSignal(itsCurrentTab);
		}
	}

	public void SetDelegate(Action<int> theSelectSignal)
	{
		itsSelectSignal = theSelectSignal;
		// The current tab is reported at once, so the receiver starts with the initial selection.
		itsSelectSignal(itsCurrentTab);
	}
}
