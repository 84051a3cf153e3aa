/*
 * Checks the window size panel in whole runs against the "window:" lines the program prints. It
 * covers the listed sizes, full screen, a free size shown as OtherSize with a star, and the fit
 * and reset buttons. The toggle of the current size is on and not interactable.
 */
using Xunit;

namespace Game.Tests;

public class WindowTests
{
	[Fact]
	public void WindowSizeTogglesResizeTheWindowAndFollowIt()
	{
		string aOutput = Play.Run("wait 1; press WinSizeButton; show; press WinSize3; wait 0.1; show; press FullScreen; wait 0.1; show; " +
			"resize 1000 700; wait 0.1; show; press FitButton; wait 0.1; show; press ResetButton; wait 0.1; show; press CloseButtonW; press WinSize1");

		var s = Play.Shows(aOutput);
		Assert.Equal("on, not interactable", Play.Ui(s[0], "WinSize2"));
		Assert.Equal("off, interactable", Play.Ui(s[0], "WinSize1"));
		Assert.Equal("off, interactable", Play.Ui(s[0], "FullScreen"));
		// WinSize3 sets 1600×900, and FullScreen takes the display size 1920×1080.
		Assert.Contains("window: 1600×900\n", aOutput);
		Assert.Equal("on, not interactable", Play.Ui(s[1], "WinSize3"));
		Assert.Equal("off, interactable", Play.Ui(s[1], "WinSize2"));
		Assert.Contains("window: 1920×1080 full screen\n", aOutput);
		Assert.Equal("on, not interactable", Play.Ui(s[2], "FullScreen"));
		Assert.Equal("\"1000×700*\"", Play.Ui(s[3], "Label", "OtherSize"));
		Assert.Equal("no sprite, interactable", Play.Ui(s[3], "FitButton"));
		// Fit at 700 high: 700·1280/720 ≈ 1244.4, which rounds to 1244. Scale 1, 2 or 4 gives the
		// same width, and reset gives 1280×720.
		Assert.Contains("window: 1244×700\n", aOutput);
		Assert.Equal("no sprite, not interactable", Play.Ui(s[4], "FitButton"));
		Assert.Contains("window: 1280×720\n", aOutput);
		Assert.Equal("on, not interactable", Play.Ui(s[5], "WinSize2"));
		// After CloseButtonW the panel is inactive, so WinSize1 is refused.
		Assert.EndsWith("cannot use WinSize1: not active\n", aOutput);
	}

	[Fact]
	public void OtherSizeAndFitFollowTheWindowAndAListedSizeLeavesFullScreen()
	{
		string aOutput = Play.Run("wait 1; press WinSizeButton; resize 1000 700; wait 0.1; show; resize 1422 800; wait 0.1; show; " +
			"press WinSize1; wait 0.1; show; press FullScreen; wait 0.1; press WinSize3; wait 0.1; show");

		var s = Play.Shows(aOutput);
		Assert.Equal("no sprite, interactable", Play.Ui(s[0], "FitButton"));
		Assert.Equal("\"1422×800*\"", Play.Ui(s[1], "Label", "OtherSize"));
		// 800·1280/720 ≈ 1422.2 rounds to 1422, so 1422×800 already fits and Fit is closed.
		Assert.Equal("no sprite, not interactable", Play.Ui(s[1], "FitButton"));
		// Picking a listed size removes the OtherSize entry.
		Assert.DoesNotContain("OtherSize", s[2]);
		Assert.Equal("on, not interactable", Play.Ui(s[2], "WinSize1"));
		Assert.EndsWith("window: 1600×900\n", aOutput[..aOutput.LastIndexOf("window ")]);
		// Picking WinSize3 while in full screen leaves full screen.
		Assert.Equal("off, interactable", Play.Ui(s[3], "FullScreen"));
		Assert.Equal("on, not interactable", Play.Ui(s[3], "WinSize3"));
	}
}
