/*
 * Holds a cursor type for the dispatcher and passes each click's button number to the delegate set
 * last; without one, clicks are dropped.
 */
using System;
using UnityEngine;

public class MouseClickReceiver : MonoBehaviour
{
	int itsTargetType;
	Action<int> itsClickSignal;

	public void SetDelegate(Action<int> theClickSignal)
	{
		itsClickSignal = theClickSignal;
	}

	public void SetTargetType(int theType)
	{
		itsTargetType = theType;
	}

	public int RefTargetType()
	{
		return itsTargetType;
	}

	public void Click(int theButton)
	{
		if(itsClickSignal != null)
		{
			itsClickSignal(theButton);
		}
	}
}
