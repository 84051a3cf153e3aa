/*
 * Reports a click on this object to a registered callback as its serialized id and ignores which
 * button was pressed. SetActive turns the circle collider, and with it the clicks, on or off.
 */
using UnityEngine;
using System;

public class ColorSelectSwitch : MonoBehaviour {
	[SerializeField]
	private int	itsId;

	private CircleCollider2D	itsCollider;

	private Action <int>	itsClickSignal;

	private void	Awake ()
	{
		itsCollider = GetComponent <CircleCollider2D> ();
		GetComponent <MouseClickReceiver> ().SetDelegate (MouseClicked);
	}

	private void	MouseClicked (int theButton)
	{
		itsClickSignal (itsId);
	}

	public void	SetActive (bool theValue)
	{
		itsCollider.enabled = theValue;
	}

	public void	SetDelegate (Action <int> theClickSignal)
	{
		itsClickSignal = theClickSignal;
	}
}
