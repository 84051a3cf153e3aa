using System.Diagnostics;

namespace Game.Tests;

// Starts the built program (one scene a process) with a seed and its own prefs file, feeds it commands.
public static class Play
{
	/// <summary>
	/// Seed 1 and a fresh prefs file unless given.
	/// </summary>
	public static string Run(string theCommands, int theSeed = 1, string thePrefs = null) => Start(theCommands, theSeed, thePrefs).Output;

	public static (string Output, int ExitCode) Start(string theCommands, int theSeed = 1, string thePrefs = null)
	{
		var aInfo = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		// ArgumentList passes each argument as it is, so a prefs path with spaces stays one
		// argument.
		foreach(var aArg in new[] { Path.Combine(AppContext.BaseDirectory, "Game.dll"), "--seed", theSeed.ToString(), "--prefs", thePrefs ?? NewPrefs() })
		{
			aInfo.ArgumentList.Add(aArg);
		}
		using var aProcess = Process.Start(aInfo);
		// Each "; " in the command string becomes one input line.
		aProcess.StandardInput.Write(theCommands.Replace("; ", "\n") + "\n");
		// Closing input marks the end of the commands for the program.
		aProcess.StandardInput.Close();
		// Output is read to the end before waiting, so a full output pipe cannot stall the
		// program.
		string aOutput = aProcess.StandardOutput.ReadToEnd();
		aProcess.WaitForExit();
		return (aOutput, aProcess.ExitCode);
	}

	/// <summary>
	/// This only names a new file; nothing is written here.
	/// </summary>
	public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");

	// Each "show" in the output.
	public static string[] Shows(string theOutput) => ("\n" + theOutput).Split("\nwindow ").Skip(1).Select(s => "window " + s).ToArray();

	// The last "show" in the output, split into lines.
	public static string[] LastShow(string theOutput) => theOutput[theOutput.LastIndexOf("window ")..].Split('\n');

	// The 24 field rows of the last show, top row first: pieces, two spaces, colour letters.
	public static string[] Field(string theOutput) => LastShow(theOutput)[3..27];

	// What a UI object shows in the last show (the first of that name after the object named "theAfter").
	public static string Ui(string theOutput, string theName, string theAfter = null) =>
		LastShow(theOutput).Select(l => l.Trim()).SkipWhile(l => theAfter != null && !l.StartsWith(theAfter + " @"))
			.First(l => l.StartsWith(theName + " @")) is var l && l.Contains(": ") ? l[(l.IndexOf(": ") + 2)..] : "";

	/// <summary>
	/// A digit that is off gives "" and is left out, so 7 reads "7". A shown digit gives the
	/// character at index 6 of its text.
	/// </summary>
	public static string Count(string theOutput) =>
		string.Concat(new[] { "Digit0", "Digit1", "Digit2" }.Select(d => Ui(theOutput, d)).Where(s => s != "").Select(s => s[6]));
}
