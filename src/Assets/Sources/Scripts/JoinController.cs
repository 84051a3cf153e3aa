/*
 * Reports a click to a registered callback as its serialized id. SetDirection decides whether the
 * object can be clicked and which target type the receiver uses.
 */
using UnityEngine;
using System;

public class JoinController : MonoBehaviour {
	[SerializeField]
	private int	itsId;

	private BoxCollider2D	itsCollider;

	private MouseClickReceiver	itsClickReceiver;

	private Action <int>	itsClickSignal;

	private void	Awake ()
	{
		itsCollider = GetComponent <BoxCollider2D> ();
		itsClickReceiver = GetComponent <MouseClickReceiver> ();
		itsClickReceiver.SetDelegate (MouseClicked);
	}

	public void	SetDirection (int theDirection)
	{
		// A negative direction only disables the collider, leaving the last target type in place.
		if (theDirection < 0) {
			itsCollider.enabled = false;
		} else {
			// direction 0 1 2 3 -> 2 3 2 3
			itsClickReceiver.SetTargetType (2 + theDirection % 2);
			itsCollider.enabled = true;
		}
	}

	private void	MouseClicked (int theButton)
	{
		itsClickSignal (itsId);
	}

	public void	SetDelegate (Action <int> theClickSignal)
	{
		itsClickSignal = theClickSignal;
	}
}
