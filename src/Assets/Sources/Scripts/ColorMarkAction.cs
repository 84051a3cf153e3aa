/*
 * Moves the object sideways in 40-unit steps from the local x it had at Awake.
 */
using UnityEngine;

public class ColorMarkAction : MonoBehaviour {
	private Transform	itsTransform;

	private Vector3		itsPosition;

	private float		itsBaseX;


	private void Awake ()
	{
		itsTransform = transform;
		itsPosition = itsTransform.localPosition;
		itsBaseX = itsPosition.x;
	}

	public void	SetPosition (int theOffset)
	{
		// For example, an offset of 2 gives base x plus 80.
		itsPosition.x = itsBaseX + 40.0f * theOffset;
		itsTransform.localPosition = itsPosition;
	}
}
