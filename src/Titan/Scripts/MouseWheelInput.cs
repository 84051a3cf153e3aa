/*
 * Each frame, sends a nonzero vertical wheel delta to the delegate set, if any.
 */
using System;
using UnityEngine;

public class MouseWheelInput : MonoBehaviour
{
	Action<float> itsWheelSignal;

	void Update()
	{
		float aValue = Input.mouseScrollDelta.y;
		if(aValue != 0f && itsWheelSignal != null)
		{
			itsWheelSignal(aValue);
		}
	}

	public void SetDelegate(Action<float> theWheelSignal)
	{
		itsWheelSignal = theWheelSignal;
	}
}
