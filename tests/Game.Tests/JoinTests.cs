/*
 * Clicks links in the seed 1 field and checks each join. It looks at the cursor over a link, the
 * Loop sound, the new piece rows and colour letters, and the result image once no join is left.
 */
using Xunit;

namespace Game.Tests;

// Seed 1: the top row's first three loops (columns 0-1, 2-3, 4-5) are B, the next one (6-7) is F.
public class JoinTests
{
	[Fact]
	public void ClickOnALinkJoinsTwoLoopsIntoOneOfTheNextColour()
	{
		// The repeat click 0.05 s later adds no second Loop sound.
		string aOutput = Play.Run("wait 1; show; move 400 624; show; click 400 624; wait 0.05; click 400 624; wait 1; show");

		// Hovering a link between two loops of one colour shows Cursor3.
		Assert.Contains("cursor Cursor3", aOutput);
		Assert.Single(aOutput.Split('\n'), l => l.StartsWith("sound: play Loop"));
		var aBefore = Play.Field(Play.Shows(aOutput)[0]);
		var aAfter = Play.Field(aOutput);
		// The loops at columns 0-1 and 2-3 become one wide loop, and the loop at 4-5 stays.
		Assert.Equal("┌──┐┌┐", aAfter[0][..6]);
		Assert.Equal("└──┘└┘", aAfter[1][..6]);
		for(int y = 0; y < 24; ++y)
		{
			// Colour letters start at column 26, after 24 pieces and two spaces. In rows 0 and 1
			// the first four letters turn from B to C, and everything else is unchanged.
			string aExpected = y < 2 ? "CCCC" + aBefore[y][30..] : aBefore[y][26..];
			Assert.Equal(aExpected, aAfter[y][26..]);
		}
		Assert.Equal("143", Play.Count(aOutput));
	}

	[Fact]
	public void NoLinkBetweenColoursOrInsideOneLoop()
	{
		// Only the click at 400 624 joins, so there is one sound and a count of 143. Afterwards
		// that point lies inside the new loop and shows Cursor0, as the other points do.
		string aOutput = Play.Run("wait 1; move 496 624; show; click 496 624; click 376 624; click 400 624; wait 1; move 400 624; show; click 400 624; wait 1; show");

		Assert.All(Play.Shows(aOutput), s => Assert.Contains("cursor Cursor0", s));
		Assert.Single(aOutput.Split('\n'), l => l.StartsWith("sound:"));
		Assert.Equal("143", Play.Count(aOutput));
	}

	[Theory]
	[InlineData("clear-seed1.txt", "Result[0]", "Clear", "1")]
	[InlineData("deadend-seed1.txt", "Result[1]", "Deadend", "13")]
	public void WithNoJoinLeftTheResultShowsAndPlayGoesOn(string theClicks, string theImage, string theSound, string theCount)
	{
		// Each data line is one "x y" click, and each is followed by 1.5 s so the join can finish.
		var aClicks = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", theClicks)).Select(l => "click " + l + "; wait 1.5");
		string aOutput = Play.Run("wait 1; " + string.Join("; ", aClicks) + "; show; wait 2.5; show; press NavPrevButton; wait 1; show");

		var aShows = Play.Shows(aOutput);
		Assert.Contains("Result @640,360: " + theImage, aShows[0]);
		Assert.Equal(theCount, Play.Count(aShows[0]));
		Assert.Contains("sound: play " + theSound, aOutput);
		// The Clear image is still shown 2.5 s later, while the Deadend image is gone by then.
		Assert.Equal(theSound == "Clear", aShows[1].Contains(theImage));
		// Undo still works after the result.
		Assert.Contains("sound: play Undo", aOutput);
		if(theSound == "Clear")
		{
			//The shrink steps leave one closed loop round the field
			var aField = Play.Field(aShows[0]);
			Assert.Equal("┌" + new string('─', 22) + "┐", aField[0][..24]);
			Assert.All(aField[1..23], r => Assert.Equal("│" + new string(' ', 22) + "│", r[..24]));
			Assert.Equal("└" + new string('─', 22) + "┘", aField[23][..24]);
		}
	}
}
