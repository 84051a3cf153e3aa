/*
 * Runs seed 1 and checks undo and redo of joins. It reads the loop count, the field rows, the
 * sound each step plays and which nav buttons are open. Wheel 1 redoes and wheel -1 undoes, and a
 * step past either end of the history beeps.
 */
using Xunit;

namespace Game.Tests;

// Seed 1: 400 624 joins the top row's first two loops, 544 624 the two F loops of columns 6-9.
public class HistoryTests
{
	static readonly string[] itsNavButtons = { "NavTopButton", "NavPrevButton", "NavNextButton", "NavLastButton" };

	/// <summary>
	/// Gives the played sound names in order: the third word of each "sound: play" line.
	/// </summary>
	static string Sounds(string theOutput) =>
		string.Join(" ", theOutput.Split('\n').Where(l => l.StartsWith("sound: play ")).Select(l => l.Split(' ')[2]));

	/// <summary>
	/// Gives one character per nav button, in the order top, prev, next, last: 1 when its text ends
	/// in ", interactable". "not interactable" has no comma before it, so it gives 0.
	/// </summary>
	static string Nav(string theShow) =>
		string.Concat(itsNavButtons.Select(b => Play.Ui(theShow, b).EndsWith(", interactable") ? "1" : "0"));

	[Fact]
	public void UndoAndRedoMoveThroughTheJoins()
	{
		string aOutput = Play.Run("wait 1; show; click 400 624; wait 1; show; click 544 624; wait 1; show; " +
			"press NavPrevButton; show; press NavNextButton; show; press NavTopButton; show; wheel 1; show; press NavLastButton; show");

		var s = Play.Shows(aOutput);
		Assert.Equal("Loop Loop Undo Redo Undo Redo Redo", Sounds(aOutput));
		// Each join takes one loop away: 144 at the start, 143 after the first join and 142 after
		// the second.
		Assert.Equal(new[] { "144", "143", "142", "143", "142", "144", "143", "142" }, s.Select(Play.Count));
		// At the start all four buttons are closed. At the newest step top and prev are open
		// (1100), at a middle step all four (1111), and at the oldest next and last (0011).
		Assert.Equal(new[] { "0000", "1100", "1100", "1111", "1100", "0011", "1111", "1100" }, s.Select(Nav));
		Assert.Equal(Play.Field(s[1]), Play.Field(s[3]));
		Assert.Equal(Play.Field(s[2]), Play.Field(s[4]));
		Assert.Equal(Play.Field(s[0]), Play.Field(s[5]));
		Assert.Equal(Play.Field(s[1]), Play.Field(s[6]));
		Assert.Equal(Play.Field(s[2]), Play.Field(s[7]));
	}

	[Fact]
	public void NewGameClearsThenDealsAnotherPuzzle()
	{
		string aOutput = Play.Run("wait 1; show; click 400 624; wait 1; press StartButton; show; wait 1; show");

		var s = Play.Shows(aOutput);
		// While the new game clears, the count is blank and the colour half of each row is dots.
		// The pieces are dealt the same but the whole rows differ, so only the colours change.
		Assert.Equal("", Play.Count(s[1]));
		Assert.All(Play.Field(s[1]), r => Assert.Equal(new string('.', 24), r[26..]));
		Assert.Equal(Play.Field(s[0]).Select(r => r[..24]), Play.Field(s[2]).Select(r => r[..24]));
		Assert.NotEqual(Play.Field(s[0]), Play.Field(s[2]));
		Assert.Equal("144", Play.Count(s[2]));
		Assert.Equal("0000", Nav(s[2]));
	}

	[Fact]
	public void HistoryEndsBeepAndANewJoinDropsTheRedoSteps()
	{
		// Traced: two beeps on the empty history, two joins, then a beep at the newest step. Two
		// undos take the field back to the start, and a third beeps. The new join drops the redo
		// steps, so the last wheel 1 beeps.
		string aOutput = Play.Run("wait 1; show; wheel -1; wheel 1; show; click 400 624; wait 1; click 544 624; wait 1; wheel 1; " +
			"wheel -1; wheel -1; wheel -1; show; click 544 624; wait 1; show; wheel 1; show");

		var s = Play.Shows(aOutput);
		Assert.Equal("Beep Beep Loop Loop Beep Undo Undo Beep Loop Beep", Sounds(aOutput));
		Assert.Equal(Play.Field(s[0]), Play.Field(s[1]));
		Assert.Equal(Play.Field(s[0]), Play.Field(s[2]));
		Assert.Equal("1100", Nav(s[3]));
		Assert.Equal("143", Play.Count(s[3]));
		Assert.Equal(Play.Field(s[3]), Play.Field(s[4]));
	}
}
