using UnityEngine;

//The window through Unity's Screen. The check count goes up whenever a look finds the window's size or
//full-screen state changed since the last look (the selector looks every frame). "Fit" keeps the
//window's height and gives it the game's own proportions (1280:720), the width rounded to a multiple
//of the fit scale; full screen takes the display's size; reset gives the game's own size.
public class ScreenManager
{
	static readonly Vector2Int itsGameSize = new Vector2Int(1280, 720);

	static int itsCheckCount;
	static Vector2Int itsLastSize;
	static bool isLastFullScreen;

	public static int RefCheckCount()
	{
		if(GetCurrentSize() != itsLastSize || Screen.fullScreen != isLastFullScreen)
		{
			itsLastSize = GetCurrentSize();
			isLastFullScreen = Screen.fullScreen;
			++itsCheckCount;
		}
		return itsCheckCount;
	}

	public static bool RefFullScreen()
	{
		return Screen.fullScreen;
	}

	public static Vector2Int GetCurrentSize()
	{
		return new Vector2Int(Screen.width, Screen.height);
	}

	public static bool GetFitState(int theScale)
	{
		return Screen.width == FitWidth(theScale);
	}

	public static void ResizeWindow(Vector2Int theSize)
	{
		Screen.SetResolution(theSize.x, theSize.y, false);
	}

	public static void FullScreenWindow(int theScale)
	{
		Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
	}

	public static void FitWindow(int theScale)
	{
		Screen.SetResolution(FitWidth(theScale), Screen.height, false);
	}

	public static void ResetWindow()
	{
		ResizeWindow(itsGameSize);
	}

	static int FitWidth(int theScale)
	{
		return Mathf.RoundToInt(Screen.height * itsGameSize.x / (float)(itsGameSize.y * theScale)) * theScale;
	}
}
