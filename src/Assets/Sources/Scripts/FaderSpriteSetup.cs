/*
 * Puts the shared plane sprite on this Image once, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaderSpriteSetup : MonoBehaviour {
	private void Awake ()
	{
		GetComponent <Image> ().sprite = GameSpriteProvider.GetPlane ();
		Destroy (this);
	}
}
