/*
 * Drives the built game through Play.Run, with a prefs file of its own, and checks the audio
 * panel. It reads the slider and its label, the sound lines printed when a clip plays or stops,
 * and the position read back on a later run. The label shows a tenth of the 0..1000 slider
 * position, so 800 reads "80" and 500 reads "50". The listener level is not linear in the
 * position: the runs pin 500 to 0.090 and 600 to 0.149.
 */
using Xunit;

namespace Game.Tests;

public class AudioTests
{
	[Fact]
	public void VolumeSlideSoundsTheTestLoopAndIsKeptForTheNextStart()
	{
		string aPrefs = Play.NewPrefs();
		// The last slide comes after CloseButtonA, so it is refused and the saved position stays
		// 500.
		string aOutput = Play.Run("wait 1; press AudioButton; show; slide AudioVolumeSlider 500; show; wait 1; press CloseButtonA; slide AudioVolumeSlider 100", 1, aPrefs);

		var s = Play.Shows(aOutput);
		Assert.Equal("value 800, interactable", Play.Ui(s[0], "AudioVolumeSlider"));
		Assert.Equal("\"80\"", Play.Ui(s[0], "AudioVolumeValue"));
		Assert.Equal("\"50\"", Play.Ui(s[1], "AudioVolumeValue"));
		// The test loop plays at source volume 0.00 and prints the listener level then in force:
		// 0.391 at its start and 0.090 once the slider rests at 500.
		Assert.Contains("sound: play loop LoopTest volume 0.00 listener 0.391", aOutput);
		Assert.Contains("sound: stop loop LoopTest volume 0.00 listener 0.090", aOutput);
		Assert.Contains("cannot use AudioVolumeSlider", aOutput);

		// A second run on the same prefs file: wheel -1 with no history beeps, so the beep shows
		// the saved level 0.090.
		string aNext = Play.Run("wait 1; wheel -1; press AudioButton; show", 1, aPrefs);
		Assert.Contains("sound: play Beep volume 0.50 listener 0.090", aNext);
		Assert.Equal("value 500, interactable", Play.Ui(aNext, "AudioVolumeSlider"));
	}

	/// <summary>
	/// A saved position outside 0..1000 is clamped: 5000 comes back as 1000 with listener 1.000,
	/// and -20 as 0 with listener 0.000.
	/// </summary>
	[Theory]
	[InlineData("5000", "1000", "1.000")]
	[InlineData("-20", "0", "0.000")]
	public void SavedPositionIsClampedAndFollowsTheCurve(string theSaved, string theSlider, string theListener)
	{
		string aPrefs = Play.NewPrefs();
		// Each prefs line is a key, a tab and a value.
		File.WriteAllText(aPrefs, "UserPrefs_AudioVolume\t" + theSaved + "\n");
		string aOutput = Play.Run("wait 1; wheel -1; press AudioButton; show", 1, aPrefs);

		Assert.Contains("listener " + theListener, aOutput);
		Assert.Equal("value " + theSlider + ", interactable", Play.Ui(aOutput, "AudioVolumeSlider"));
	}

	[Fact]
	public void ARunOfSlidesSoundsOneTestLoopThatStopsOnceTheySettle()
	{
		string aPrefs = Play.NewPrefs();
		// Three slides 0.05 s apart sound a single test loop, which stops at the level for the
		// last position: 600 gives 0.149.
		string aOutput = Play.Run("wait 1; press AudioButton; slide AudioVolumeSlider 500; wait 0.05; slide AudioVolumeSlider 300; " +
			"wait 0.05; slide AudioVolumeSlider 600; show; wait 1", 1, aPrefs);

		var aSounds = aOutput.Split('\n').Where(l => l.StartsWith("sound:")).ToArray();
		Assert.Equal(2, aSounds.Length);
		Assert.StartsWith("sound: play loop LoopTest", aSounds[0]);
		Assert.Equal("sound: stop loop LoopTest volume 0.00 listener 0.149", aSounds[1]);
		// The stop line comes after the show's window line, so the loop is still running right
		// after the last slide.
		Assert.True(aOutput.IndexOf("window ") < aOutput.IndexOf("sound: stop"));
		Assert.Contains("UserPrefs_AudioVolume\t600", File.ReadAllText(aPrefs));
	}
}
