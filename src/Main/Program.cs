// The start program: builds the scene (Scene.cs), then does the host's part in text. It reads one command a
// line from standard input and runs one frame of 1/60 s after each (README.md lists the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] theArgs)
	{
		int aSeed = Environment.TickCount;
		// Options come as name and value pairs. A trailing word without a value is ignored, as is
		// any pair with an unknown name.
		for(int o = 0; o + 1 < theArgs.Length; o += 2)
		{
			if(theArgs[o] == "--seed")
			{
				aSeed = int.Parse(theArgs[o + 1]);
			}
			else if(theArgs[o] == "--prefs")
			{
				StandIn.prefsFile = theArgs[o + 1];
			}
		}
		// Seeded before Build, because activating the roots there runs each script's Awake at
		// once.
		UnityEngine.Random.InitState(aSeed);
		Scene.Build();

		string aLine;
		while((aLine = Console.ReadLine()) != null)
		{
			int aFrames;
			try
			{
				// Runs of spaces count as one separator, so a blank line gives no words and runs
				// no frame.
				aFrames = Command(aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("cannot read: " + aLine);
				aFrames = 0;
			}
			// Stops short of the requested frames once a script sets quitting.
			for(int o = 0; o < aFrames && !StandIn.quitting; ++o)
			{
				StandIn.Frame(1f / 60f);
			}
			if(StandIn.quitting)
			{
				Console.WriteLine("quit");
				break;
			}
		}
		return 0;
	}

	static float Number(string theText)
	{
		// Invariant culture, so 0.5 is read with a point whatever the machine's locale.
		return float.Parse(theText, CultureInfo.InvariantCulture);
	}

	//The frames to run after the command
	static int Command(string[] theWords)
	{
		switch(theWords.Length == 0 ? "" : theWords[0])
		{
		case "":
			return 0;
		case "click":
			// Button 0 goes down at that pixel; the one frame lets the dispatcher's Update see the
			// press.
			StandIn.Mouse(Number(theWords[1]), Number(theWords[2]), 0);
			return 1;
		case "move":
			StandIn.Mouse(Number(theWords[1]), Number(theWords[2]));
			return 1;
		case "wheel":
			StandIn.Mouse(Input.mousePosition.x, Input.mousePosition.y, -1, Number(theWords[1]));
			return 1;
		case "press":
			// A Button is clicked and a Toggle flipped. Any other control yields no action, which
			// Use reports as no such control.
			return Use(theWords[1], c => c is Button b ? b.onClick.Invoke : c is Toggle t ? () => t.isOn = !t.isOn : null);
		case "slide":
			float aValue = Number(theWords[2]);
			return Use(theWords[1], c => c is Slider s ? () => s.value = aValue : null);
		case "resize":
			StandIn.Resize(int.Parse(theWords[1]), int.Parse(theWords[2]));
			return 1;
		case "wait":
			// Seconds become frames at 60 a second, at least one: 0.5 gives 30, and 0 or less
			// gives 1.
			return Math.Max(1, (int)Math.Round(Number(theWords[1]) * 60f));
		case "show":
			Show();
			return 1;
		}
		Console.WriteLine("unknown command: " + theWords[0]);
		return 0;
	}

	//A control used as the EventSystem would: active, interactable and not covered by a collider in front
	static int Use(string theName, Func<Selectable, Action> theAction)
	{
		var aControl = Scene.Find(theName)?.GetComponent<Selectable>();
		var aAction = aControl ? theAction(aControl) : null;
		var aFront = aControl ? Physics2D.OverlapPoint(aControl.transform.position) : null;
		string aReason =
			aAction == null ? "no such control" :
			!aControl.gameObject.activeInHierarchy ? "not active" :
			!aControl.interactable ? "not interactable" :
			aFront && aFront.transform.position.z < aControl.transform.position.z && !Inside(aFront.transform, aControl.transform) ?
				"covered by " + aFront.gameObject.name : null;
		if(aReason != null)
		{
			Console.WriteLine("cannot use " + theName + ": " + aReason);
			return 0;
		}
		//The mouse pressed on the control, as for a click or the start of a drag
		var aPixel = Camera.main.WorldToScreenPoint(aControl.transform.position);
		StandIn.Mouse(aPixel.x, aPixel.y, 0);
		aAction();
		return 1;
	}

	static bool Inside(Transform theTransform, Transform theAncestor)
	{
		// Climbs the parents to the root; true when the ancestor is the transform itself or any
		// parent of it.
		for(; theTransform; theTransform = theTransform.parent)
		{
			if(theTransform == theAncestor)
			{
				return true;
			}
		}
		return false;
	}

	static string Hex(Color theColor)
	{
		return "#" + ColorUtility.ToHtmlStringRGB(theColor);
	}

	static void Show()
	{
		var aFader = Scene.Find("Fader").GetComponent<Image>();
		Console.WriteLine("window " + Screen.width + "×" + Screen.height + (Screen.fullScreen ? " full screen" : ""));
		Console.WriteLine("fader " + (aFader.enabled ? Hex(aFader.color) + " alpha " + aFader.color.a.ToString("0.00") : "clear"));
		Console.WriteLine("cursor " + (StandIn.cursor ? StandIn.cursor.name : "none"));

		//The field, top row first: the pieces, then a letter for each cell's colour
		var aCells = new GameCellController[24, 24];
		foreach(var aCell in Scene.Find("CellHub").GetComponentsInChildren<GameCellController>(true))
		{
			aCells[(int)aCell.transform.localPosition.x, (int)aCell.transform.localPosition.y] = aCell;
		}
		var aLegend = new SortedDictionary<char, string>();
		for(int y = 23; 0 <= y; --y)
		{
			string aPieces = "", aColors = "";
			for(int x = 0; x < 24; ++x)
			{
				if(!aCells[x, y])
				{
					continue;
				}
				var aFace = aCells[x, y].transform.Find("CellFace").GetComponent<SpriteRenderer>();
				char aLetter = (char)('A' + aCells[x, y].RefColor());
				// Converts degrees to quarter turns 0 to 3, with negatives wrapped: -90 rounds to
				// -1, -1 % 4 is -1, and adding 4 then taking % 4 gives 3.
				int aTurn = ((int)Math.Round(aFace.transform.localEulerAngles.z / 90f) % 4 + 4) % 4;
				// A hidden face or a missing sprite prints a space. The first loop sprite is a
				// straight piece, horizontal on even turns. Any other sprite prints as a corner
				// chosen by the turn, 0 giving ┐.
				aPieces += !aFace.enabled || !aFace.sprite ? ' ' : aFace.sprite == GameSpriteProvider.GetLoop()[0] ? "─│"[aTurn % 2] : "┐┌└┘"[aTurn];
				aColors += aFace.enabled ? aLetter : '.';
				// Keeps the last colour seen for each letter; the sorted dictionary prints the
				// letters in order.
				aLegend[aLetter] = Hex(aFace.color);
			}
			Console.WriteLine(aPieces + "  " + aColors);
		}
		Console.WriteLine("colours " + string.Join(" ", aLegend.Select(p => p.Key + " " + p.Value)));
		ShowTree(Scene.Find("Canvas").transform, 0);
	}

	//Each active UI object with its window pixel and what it shows
	static void ShowTree(Transform theTransform, int theDepth)
	{
		if(!theTransform.gameObject.activeInHierarchy)
		{
			return;
		}
		var aParts = new List<string>();
		var aImage = theTransform.GetComponent<Image>();
		if(aImage && aImage.enabled)
		{
			var aColor = aImage.color;
			aParts.Add(SpriteName(aImage.sprite) + (aColor.r == 1f && aColor.g == 1f && aColor.b == 1f ? "" : " " + Hex(aColor)));
		}
		var aText = theTransform.GetComponent<Text>()?.text ?? theTransform.GetComponent<TextMeshProUGUI>()?.text;
		if(aText != null)
		{
			aParts.Add("\"" + aText + "\"");
		}
		var aControl = theTransform.GetComponent<Selectable>();
		if(aControl)
		{
			aParts.Add((aControl is Toggle t ? (t.isOn ? "on, " : "off, ") : aControl is Slider s ? "value " + s.value + ", " : "") +
				(aControl.interactable ? "interactable" : "not interactable"));
		}
		var aPixel = Camera.main.WorldToScreenPoint(theTransform.position);
		Console.WriteLine(new string(' ', 2 * theDepth) + theTransform.gameObject.name + " @" + Math.Round(aPixel.x) + "," + Math.Round(aPixel.y) +
			(aParts.Count == 0 ? "" : ": " + string.Join(", ", aParts)));
		for(int o = 0; o < theTransform.childCount; ++o)
		{
			ShowTree(theTransform.GetChild(o), theDepth + 1);
		}
	}

	//Named after the GameSpriteProvider getter (and index) it came from, else by the piece of texture it cuts
	static string SpriteName(Sprite theSprite)
	{
		if(!theSprite)
		{
			return "no sprite";
		}
		// Each public static method declared on GameSpriteProvider is invoked with no arguments,
		// in the order reflection gives.
		foreach(var aGetter in typeof(GameSpriteProvider).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
		{
			var aValue = aGetter.Invoke(null, null);
			int aIndex = aValue is Sprite[] aArray ? Array.IndexOf(aArray, theSprite) : -1;
			if(aValue == (object)theSprite || 0 <= aIndex)
			{
				// The first three letters are dropped, so a match at index 0 of GetLoop prints as
				// Loop[0].
				return aGetter.Name.Substring(3) + (0 <= aIndex ? "[" + aIndex + "]" : "");
			}
		}
		var aRect = theSprite.rect;
		return "cut " + aRect.x + "," + aRect.y + " " + aRect.width + "×" + aRect.height;
	}
}
