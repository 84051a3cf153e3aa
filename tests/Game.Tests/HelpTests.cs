/*
 * Opens the help panel in whole runs and checks the fader around opening and closing, the 512×470
 * cut of the help sheet that each page shows, and that the open panel blocks what lies behind it.
 * The test places page 1 at 0,554, page 2 at 512,554, page 3 at 0,84 and page 4 at 512,84.
 */
using Xunit;

namespace Game.Tests;

public class HelpTests
{
	[Fact]
	public void HelpOpensBehindTheFaderOnItsPageAndClosesAgain()
	{
		// The second opening shows 0,84 again, so the page picked before closing is kept. The
		// click after the last close joins a loop and is the only sound.
		string aOutput = Play.Run("wait 1; press HelpButton; wait 0.1; show; wait 1; show; press PageButton3; show; " +
			"press CloseButton; wait 1; show; press HelpButton; wait 1; show; press CloseButton; wait 1; click 400 624; wait 1");

		var s = Play.Shows(aOutput);
		Assert.Contains("fader #111111 alpha 0.", s[0]);
		Assert.Contains("fader clear", s[1]);
		Assert.Equal("cut 0,554 512×470", Play.Ui(s[1], "HelpContent"));
		Assert.Equal("cut 514,2 508×60", Play.Ui(s[1], "HelpLabel"));
		Assert.Equal("cut 388,2 120×60", Play.Ui(s[1], "PageLabel4"));
		Assert.Equal("Button[28], interactable", Play.Ui(s[1], "CloseButton"));
		Assert.Equal("cut 0,84 512×470", Play.Ui(s[2], "HelpContent"));
		Assert.DoesNotContain("HelpPanel", s[3]);
		Assert.Contains("fader clear", s[3]);
		Assert.Equal("cut 0,84 512×470", Play.Ui(s[4], "HelpContent"));
		Assert.Contains("sound: play Loop", aOutput);
	}

	[Fact]
	public void EachTabShowsItsPageAndThePanelBlocksWhatIsBehind()
	{
		string aOutput = Play.Run("wait 1; press HelpButton; wait 1; press PageButton1; press PageButton2; show; press PageButton4; show; " +
			"press PageButton1; show; click 400 624; press StartButton; wait 1");

		var s = Play.Shows(aOutput);
		// The tab of the page on show is not interactable, so the first press of PageButton1 is
		// refused.
		Assert.Contains("cannot use PageButton1: not interactable", aOutput);
		Assert.Equal("cut 512,554 512×470", Play.Ui(s[0], "HelpContent"));
		Assert.Equal("TabFrame[0], interactable", Play.Ui(s[0], "PageButton1"));
		Assert.Equal("TabFrame[0], not interactable", Play.Ui(s[0], "PageButton2"));
		Assert.Equal("cut 512,84 512×470", Play.Ui(s[1], "HelpContent"));
		Assert.Equal("TabFrame[0], interactable", Play.Ui(s[1], "PageButton2"));
		Assert.Equal("cut 0,554 512×470", Play.Ui(s[2], "HelpContent"));
		// No sound at all: the click at 400 624 lands on the panel, not on the field.
		Assert.DoesNotContain("sound:", aOutput);
		Assert.Contains("cannot use StartButton: covered by HelpPanel", aOutput);
	}
}
