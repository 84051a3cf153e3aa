/*
 * Edits a color with three sliders, one per red, green and blue channel, and sends each change
 * through the delegate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiColorPicker : MonoBehaviour
{
	[SerializeField] Slider[] itsSlider = new Slider[3];

	Color itsColor;
	Action<Color> itsDataSignal;

	public void ChangeRed(float theValue)
	{
		// A slider value of 15 gives 17 × 15 / 255 = 1.0; larger values clamp to 1. The delegate
		// must be set first.
		itsColor.r = Mathf.Clamp01(17.0f * theValue / 255.0f);
		itsDataSignal(itsColor);
	}

	public void ChangeGreen(float theValue)
	{
		itsColor.g = Mathf.Clamp01(17.0f * theValue / 255.0f);
		itsDataSignal(itsColor);
	}

	public void ChangeBlue(float theValue)
	{
		itsColor.b = Mathf.Clamp01(17.0f * theValue / 255.0f);
		itsDataSignal(itsColor);
	}

	public void StartSetting(Color theColor)
	{
		itsColor = theColor;
		for(int o = 0; o < 3; ++o)
		{
			// The reverse mapping: a channel of 1.0 puts the slider at 15, without raising its
			// change event.
			itsSlider[o].SetValueWithoutNotify(itsColor[o] * 15.0f);
			itsSlider[o].interactable = true;
		}
	}

	public void StopSetting()
	{
		foreach(Slider aSlider in itsSlider)
		{
			aSlider.interactable = false;
		}
	}

	public void SetDelegate(Action<Color> theDataSignal)
	{
		itsDataSignal = theDataSignal;
	}

}
