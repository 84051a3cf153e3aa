/*
 * Checks the colour panel through whole runs: picking set 2 or the custom set 3, moving the custom
 * picker by slider and by click, and what reaches the field's colour line and the prefs file. The
 * toggle of the chosen set shows as on and not interactable. Each RGB slider runs 0..15 and gives
 * one hex digit twice: R 15 reads FF, and R 8 with G and B at 0 reads #880000.
 */
using Xunit;

namespace Game.Tests;

public class ColorTests
{
	const string itsSet1 = "A #FF0000 B #DDCC00 C #33AA00 D #00DDDD E #3366FF F #EE00FF";

	[Fact]
	public void ColourSetsAndCustomColoursReachTheFieldAndTheNextStart()
	{
		string aPrefs = Play.NewPrefs();
		string aOutput = Play.Run("wait 1; press ColorButton; show; press ColorToggle2; show; press CloseButtonC; wait 0.1; show; " +
			"press ColorButton; press ColorToggle3; show; slide ColorSliderR 8; show; click 620 360; show; press CloseButtonC; wait 0.1; show", 1, aPrefs);

		var s = Play.Shows(aOutput);
		Assert.Equal("on, not interactable", Play.Ui(s[0], "ColorToggle1"));
		Assert.Equal("ColorSample #DDCC00", Play.Ui(s[0], "ColorSample1"));
		Assert.Equal("ColorGuide #FFFF00", Play.Ui(s[1], "Color1"));
		Assert.Equal("ColorSample #FFFF00", Play.Ui(s[1], "ColorSample1"));
		// The field keeps set 1 while the panel is open and shows set 2 only after CloseButtonC
		// and the short wait.
		Assert.Contains("colours " + itsSet1, s[1]);
		Assert.Contains("colours A #FF0000 B #FFFF00 C #00FF00 D #00FFFF E #0000FF F #FF00FF", s[2]);
		// The custom set starts as set 1, so colour A (#FF0000) puts R at 15.
		Assert.Contains("ColorMark @540,390", s[3]);
		Assert.Equal("value 15, interactable", Play.Ui(s[3], "ColorSliderR"));
		Assert.Equal("ColorGuide #880000", Play.Ui(s[4], "Color0"));
		Assert.Equal("ColorSample #880000", Play.Ui(s[4], "ColorSample0"));
		// Clicking at 620,360 moves the mark to 620,390, and the G slider follows the colour found
		// there, reading 10.
		Assert.Contains("ColorMark @620,390", s[5]);
		Assert.Equal("value 10, interactable", Play.Ui(s[5], "ColorSliderG"));
		Assert.Contains("colours A #880000 B #DDCC00", s[6]);

		// A new run on the same prefs file brings back the custom colours, the chosen set and the
		// slider.
		string aNext = Play.Run("wait 1; press ColorButton; show", 1, aPrefs);
		Assert.Contains("colours A #880000 B #DDCC00", aNext);
		Assert.Equal("on, not interactable", Play.Ui(aNext, "ColorToggle3"));
		Assert.Equal("value 8, interactable", Play.Ui(aNext, "ColorSliderR"));
	}

	[Fact]
	public void LeavingTheCustomSetClosesThePickerAndSavesItsColours()
	{
		string aPrefs = Play.NewPrefs();
		string aOutput = Play.Run("wait 1; press ColorButton; press ColorToggle3; slide ColorSliderR 0; slide ColorSliderG 15; show; press ColorToggle1; show", 1, aPrefs);

		var s = Play.Shows(aOutput);
		Assert.Equal("ColorSample #00FF00", Play.Ui(s[0], "ColorSample0"));
		// Picking another set closes the picker. The field goes back to set 1, but the custom
		// colour 0 is still written as 00FF00.
		Assert.DoesNotContain("ColorPicker", s[1]);
		Assert.Equal("ColorSample #FF0000", Play.Ui(s[1], "ColorSample0"));
		Assert.Contains("UserPrefs_Color_0\t00FF00", File.ReadAllText(aPrefs));
	}

	[Fact]
	public void ASavedColourThatIsNoColourFallsBackToSetOne()
	{
		string aPrefs = Play.NewPrefs();
		// ColorSet 2 makes the saved custom colours count. Colour 0 "red" is no hex colour and
		// falls back to set 1's #FF0000, colour 1 keeps 123456, and colour 2, with nothing saved,
		// takes set 1's #33AA00.
		File.WriteAllText(aPrefs, "UserPrefs_ColorSet\t2\nUserPrefs_Color_0\tred\nUserPrefs_Color_1\t123456\n");
		string aOutput = Play.Run("wait 1; show", 1, aPrefs);

		Assert.Equal("ColorGuide #FF0000", Play.Ui(aOutput, "Color0"));
		Assert.Equal("ColorGuide #123456", Play.Ui(aOutput, "Color1"));
		Assert.Equal("ColorGuide #33AA00", Play.Ui(aOutput, "Color2"));
	}
}
