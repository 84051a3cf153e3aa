/*
 * Builds a new white RGBA texture whose alpha is the inverse of the source's red channel, so dark
 * source pixels become opaque white.
 */
using UnityEngine;

public class AlphaTextureUtil {

	public static Texture2D	MakeWhiteTexture(Texture2D theAlphaTexture)
	{
		var theTexture = new Texture2D(theAlphaTexture.width, theAlphaTexture.height, TextureFormat.RGBA32, false);
		Color32[]	thePixels	=  theAlphaTexture.GetPixels32();
		int	theCount	= thePixels.Length;
		var	theColor= new Color32(255, 255, 255, 255);
		for ( int i=0 ; i<theCount ; i++ ) {
			// Red 0 gives alpha 255; red 255 gives alpha 0.
			theColor.a	= (byte)(255 - thePixels[i].r);
			thePixels[i]= theColor;
		}
		theTexture.SetPixels32(thePixels);
		theTexture.Apply();

		return theTexture;
	}
}
