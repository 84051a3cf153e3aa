/*
 * Builds single game parts on bare GameObjects in the test process and drives them through
 * StandIn's frame, mouse and resize calls. It covers the digit display, click dispatch with its
 * cursors, the wheel, ScreenManager and GlobalFader. Nothing runs between calls, so the order of
 * Mouse, Resize and Frame calls sets what each part sees.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests;

// The six classes that were missing, and the fader, on objects of their own in this process (no scene).
public class PartsTests
{
	/// <summary>
	/// Makes a GameObject at the given local position and adds a T. The z value sets the depth that
	/// the dispatcher test relies on.
	/// </summary>
	static T Make<T>(string theName, float x = 0f, float y = 0f, float z = 0f) where T : Component
	{
		var aObject = new GameObject(theName);
		aObject.transform.localPosition = new Vector3(x, y, z);
		return aObject.AddComponent<T>();
	}

	[Fact]
	public void NumberDisplayShowsDigitsWithoutLeadingZerosAndClears()
	{
		var aObject = new GameObject("LoopCount");
		// The display is added while the object is inactive and already holds its three Digit
		// images as children. It is activated only after that.
		aObject.SetActive(false);
		var aImages = Enumerable.Range(0, 3).Select(o => new GameObject("Digit" + o).AddComponent<Image>()).ToArray();
		foreach(var aImage in aImages)
		{
			aImage.transform.SetParent(aObject.transform);
		}
		var aDisplay = aObject.AddComponent<NumberDisplay>();
		aObject.SetActive(true);
		// Twelve sprites are handed over. The checks only use the indices 0-9 as digits, with
		// sprite 1 for digit 1 and so on.
		var aSprites = Enumerable.Range(0, 12).Select(o => new Sprite()).ToArray();
		aDisplay.SetDigitSprites(aSprites);

		// 144 shows sprites 1, 4 and 4 with all images on. 7 turns the two leading images off and
		// puts sprite 7 last, and ResetValue turns all three off.
		aDisplay.SetValue(144);
		Assert.Equal(new[] { aSprites[1], aSprites[4], aSprites[4] }, aImages.Select(i => i.sprite));
		Assert.All(aImages, i => Assert.True(i.enabled));

		aDisplay.SetValue(7);
		Assert.Equal(new[] { false, false, true }, aImages.Select(i => i.enabled));
		Assert.Same(aSprites[7], aImages[2].sprite);

		aDisplay.ResetValue();
		Assert.All(aImages, i => Assert.False(i.enabled));
	}

	[Fact]
	public void DispatcherHandsClicksToTheFrontReceiverOnlyWhileActive()
	{
		Make<Camera>("Main Camera", 0f, 0f, -10f).orthographicSize = 15f;
		var aDispatcher = Make<MouseClickDispatcher>("GameMaster");
		var aCursors = Enumerable.Range(0, 4).Select(o => new Texture2D(1, 1) { name = "Cursor" + o }).ToArray();
		// itsCursorTexture is private, so reflection sets four textures named Cursor0 to Cursor3.
		typeof(MouseClickDispatcher).GetField("itsCursorTexture", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(aDispatcher, aCursors);
		var aClicks = new List<string>();
		// Each receiver gets a box collider and a target type. Its delegate records its name plus
		// the value handed back, which is 0 for these clicks.
		MouseClickReceiver Receiver(string theName, float z, int theType)
		{
			var aReceiver = Make<MouseClickReceiver>(theName, 0f, 0f, z);
			aReceiver.gameObject.AddComponent<BoxCollider2D>();
			aReceiver.SetDelegate(b => aClicks.Add(theName + b));
			aReceiver.SetTargetType(theType);
			return aReceiver;
		}
		Receiver("Back", 0f, 2);
		var aFront = Receiver("Front", -1f, 3);
		void Click()
		{
			// Presses button 0 at the screen centre, then runs one frame so the dispatcher can see
			// it.
			StandIn.Mouse(Screen.width / 2f, Screen.height / 2f, 0);
			StandIn.Frame(0.1f);
		}

		// Until SetActive(true) the dispatcher hands on nothing.
		Click();
		Assert.Empty(aClicks);

		aDispatcher.SetActive(true);
		Click();
		// Front at z -1 is nearer the camera at -10 than Back at 0, so Front takes the click and
		// its type 3 picks Cursor3.
		Assert.Equal(new[] { "Front0" }, aClicks);
		Assert.Same(aCursors[3], StandIn.cursor);

		// With Front's collider off, Back takes the click and its type 2 gives Cursor2.
		aFront.GetComponent<BoxCollider2D>().enabled = false;
		Click();
		Assert.Equal(new[] { "Front0", "Back0" }, aClicks);
		Assert.Same(aCursors[2], StandIn.cursor);

		// A bare collider at z -2 lies in front of both receivers. No click is handed on and the
		// cursor falls back to Cursor0.
		Make<BoxCollider2D>("Shield", 0f, 0f, -2f);
		Click();
		Assert.Equal(2, aClicks.Count);
		Assert.Same(aCursors[0], StandIn.cursor);
	}

	[Fact]
	public void WheelHandsItsAmountOn()
	{
		var aAmounts = new List<float>();
		Make<MouseWheelInput>("GameField").SetDelegate(aAmounts.Add);
		// A frame with no wheel hands nothing on, and the wheel amount -1 is handed on once, not
		// again on the next frame.
		StandIn.Frame(0.1f);
		StandIn.Mouse(0f, 0f, -1, -1f);
		StandIn.Frame(0.1f);
		StandIn.Frame(0.1f);
		Assert.Equal(new[] { -1f }, aAmounts);
	}

	[Fact]
	public void ScreenManagerCountsWindowChangesAndKnowsTheFit()
	{
		// RefCheckCount raises the count only when the size or full-screen state has changed since
		// the last call, so two calls in a row match.
		int aCount = ScreenManager.RefCheckCount();
		Assert.Equal(aCount, ScreenManager.RefCheckCount());

		StandIn.Resize(1000, 720);
		Assert.Equal(aCount + 1, ScreenManager.RefCheckCount());
		// At 720 high with scale 1, the fit width is round(720·1280/720)·1 = 1280, so 1000 is not
		// fit and FitWindow sets 1280×720.
		Assert.False(ScreenManager.GetFitState(1));

		ScreenManager.FitWindow(1);
		Assert.Equal(new Vector2Int(1280, 720), ScreenManager.GetCurrentSize());
		Assert.True(ScreenManager.GetFitState(1));

		// FitWindow and FullScreenWindow both run between two looks, and one look adds at most
		// one, so the count becomes aCount + 2.
		ScreenManager.FullScreenWindow(1);
		Assert.Equal(aCount + 2, ScreenManager.RefCheckCount());
		Assert.True(ScreenManager.RefFullScreen());
	}

	[Fact]
	public void FaderRefusesAFadeWhileOneRunsAndCallsBackAtOnce()
	{
		var aFader = new GameObject("Fader");
		aFader.SetActive(false);
		aFader.AddComponent<Image>();
		aFader.AddComponent<GlobalFader>();
		aFader.SetActive(true);
		StandIn.Frame(0.1f);
		StandIn.Frame(0.1f);
		var aDone = new List<string>();

		// The first FadeIn runs and calls back when it ends. The three calls made while it runs
		// are refused and call back at once, in call order.
		GlobalFader.FadeIn(0.5f, () => aDone.Add("in"));
		GlobalFader.FadeIn(0.5f, () => aDone.Add("in again"));
		GlobalFader.FadeOut(0.5f, () => aDone.Add("out"));
		GlobalFader.FadeColor(0.5f, new Color(0f, 0f, 0f), () => aDone.Add("colour"));
		Assert.Equal(new[] { "in again", "out", "colour" }, aDone);

		// Ten frames of 0.1 s outlast the 0.5 s fade, so "in" comes last and the fader's image is
		// off.
		for(int o = 0; o < 10; ++o)
		{
			StandIn.Frame(0.1f);
		}
		Assert.Equal("in", aDone.Last());
		Assert.False(aFader.GetComponent<Image>().enabled);
		// With no fade running, this FadeIn calls back at once.
		GlobalFader.FadeIn(0.5f, () => aDone.Add("in when open"));
		Assert.Equal("in when open", aDone.Last());
	}
}
