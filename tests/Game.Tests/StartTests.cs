/*
 * Checks the start and the quit of the program in whole runs. Buttons and the field stay shut
 * during the opening fade, and the first field is 144 small loops in set 1's colours. Quit shuts
 * the buttons, fades to black and ends the process with exit code 0.
 */
using Xunit;

namespace Game.Tests;

public class StartTests
{
	static readonly string[] itsMainButtons = { "QuitButton", "HelpButton", "StartButton", "ColorButton", "AudioButton", "WinSizeButton" };
	static readonly string[] itsNavButtons = { "NavTopButton", "NavPrevButton", "NavNextButton", "NavLastButton" };

	[Fact]
	public void StartShowsAFieldOfSmallLoopsAndOpensTheButtonsAfterTheFade()
	{
		// The HelpButton press and the field click both come before the fade ends, so both are
		// refused and no sound plays.
		string aOutput = Play.Run("press HelpButton; click 400 624; wait 1; show");

		Assert.Contains("cannot use HelpButton", aOutput);
		Assert.DoesNotContain("sound:", aOutput);
		var aField = Play.Field(aOutput);
		for(int y = 0; y < 24; ++y)
		{
			// Each loop is 2×2, with ┌┐ on even rows and └┘ on odd rows. That is 12 loops across
			// and 12 down, 144 in all.
			Assert.Equal(string.Concat(Enumerable.Repeat(y % 2 == 0 ? "┌┐" : "└┘", 12)), aField[y][..24]);
		}
		Assert.Contains("colours A #FF0000 B #DDCC00 C #33AA00 D #00DDDD E #3366FF F #EE00FF", aOutput);
		Assert.Equal("144", Play.Count(aOutput));
		Assert.Contains("fader clear", aOutput);
		Assert.All(itsMainButtons, b => Assert.EndsWith(", interactable", Play.Ui(aOutput, b)));
		Assert.All(itsNavButtons, b => Assert.EndsWith("not interactable", Play.Ui(aOutput, b)));
	}

	[Fact]
	public void QuitClosesTheButtonsAndTheFieldThenEndsTheProgram()
	{
		var (aOutput, aExitCode) = Play.Start("wait 1; press QuitButton; click 400 624; wait 0.3; show; wait 2; show");

		Assert.Equal(0, aExitCode);
		Assert.DoesNotContain("sound:", aOutput);
		Assert.All(itsMainButtons, b => Assert.EndsWith("not interactable", Play.Ui(aOutput, b)));
		Assert.Contains("fader #000000 alpha 0.", aOutput);
		Assert.EndsWith("quit\n", aOutput);
		// Only the show after 0.3 s prints, because the program has quit before the second one.
		Assert.Equal(1, aOutput.Split("window ").Length - 1);
	}
}
