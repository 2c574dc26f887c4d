using System;
using System.IO;
using System.Text;
using StandInPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player with its own data folder: a test runs the game from its start with script lines.</summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Tests run one at a time (see the assembly attribute) because SceneManager, GameSaveData and
	/// the other singletons are shared by the whole process.
	/// </summary>
	protected readonly StringBuilder Log = new StringBuilder();
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "eraser-test-" + Guid.NewGuid().ToString("N"));
	protected Player Player;

	protected GameTest(bool offline = false)
	{
		Player = new Player(Data, 1, offline, s => Log.AppendLine(s));
	}

	/// <summary>Runs script lines (the player's commands) and returns what they printed.</summary>
	protected string Run(params string[] lines)
	{
		// Only what these lines printed is returned; Log keeps the whole run for the check in
		// Dispose.
		int from = Log.Length;
		foreach (string l in lines) Player.Execute(l);
		return Log.ToString(from, Log.Length - from);
	}

	/// <summary>Every run ends with no exception printed (a script's uncaught exception is a defect).</summary>
	public void Dispose()
	{
		Player.Quit();
		// The folder is removed before the assertion, so a run that fails the check still leaves
		// no temp data behind.
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
		Assert.DoesNotContain("Exception", Log.ToString());
	}
}
