/*
 * While switched on with SetActive, looks up the collider under the mouse each frame. It shows the
 * cursor texture indexed by that collider's receiver's target type (0 with no receiver or when
 * off) and forwards each mouse button, 0 to 2, pressed that frame.
 */
using UnityEngine;

public class MouseClickDispatcher : MonoBehaviour
{
	[SerializeField] Texture2D[] itsCursorTexture;

	bool isActive;
	/// <summary>
	/// -1 matches no type, so the first frame always sets a cursor.
	/// </summary>
	int itsCursorType = -1;

	void Update()
	{
		//The front-most collider under the mouse takes the click; one without a receiver swallows it
		MouseClickReceiver aReceiver = null;
		if(isActive)
		{
			var aCollider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			if(aCollider)
			{
				aReceiver = aCollider.GetComponent<MouseClickReceiver>();
			}
		}
		SetCursor(aReceiver ? aReceiver.RefTargetType() : 0);

		if(aReceiver)
		{
			for(int o = 0; o < 3; ++o)
			{
				if(Input.GetMouseButtonDown(o))
				{
					aReceiver.Click(o);
				}
			}
		}
	}

	void SetCursor(int theType)
	{
		if(itsCursorType != theType)
		{
			itsCursorType = theType;
			Cursor.SetCursor(itsCursorTexture[theType], Vector2.zero, CursorMode.Auto);
		}
	}

	public void SetActive(bool theValue)
	{
		isActive = theValue;
	}
}
