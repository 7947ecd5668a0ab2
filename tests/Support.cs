using System;
using System.IO;
using UnityEngine;
using Xunit;

// One engine, one scene: the tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the start with its own saved-progress file: the scene built, its first frames run, and
/// the player's input played through Program.Do. Everything printed is kept in Output.
/// </summary>
public class Session : IDisposable
{
	public Program program = new Program();
	public string prefsPath;
	StringWriter output = new StringWriter();
	TextWriter console = Console.Out;

	public Session(string prefsPath = null)
	{
		this.prefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", this.prefsPath);
		PlayerLoop.Reset();
		Page.popup = null;
		Page.loading = false;
		Console.SetOut(output);
		program.Start();
	}

	public GameManager Manager { get { return program.scene.gameManager; } }

	public string Output { get { return output.ToString(); } }

	/// <summary>
	/// Plays the lines; returns what they printed.
	/// </summary>
	public string Do(params string[] lines)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string line in lines) {
			program.Do(line);
		}
		return output.ToString().Substring(start);
	}

	public string Screen()
	{
		return program.Render();
	}

	public Board Board { get { return Manager.game.GetBoard(); } }

	/// <summary>
	/// The tile numbers of the live board, row-major.
	/// </summary>
	public string Tiles()
	{
		Board board = Board;
		string s = "";
		for (int i = 0; i < board.GetTileCount(); i++) {
			s += board.GetTile(i).tileNumber + (i + 1 < board.GetTileCount() ? "," : "");
		}
		return s;
	}

	/// <summary>
	/// From the start screen on a first run: Play, the answer board dismissed by a tap, and the
	/// guide closed, so the first puzzle waits for its first move.
	/// </summary>
	public void PlayFirstPuzzle()
	{
		Do("click Play", "wait 1", "press 360 600", "release", "wait 3", "click GuideClose", "wait 1");
	}

	/// <summary>
	/// A quarter turn of the selection centred on (x, y): press beside it, start the drag, then
	/// sweep a quarter round it, anticlockwise.
	/// </summary>
	public void Turn(int x, int y)
	{
		Do("press " + (x + 120) + " " + y, "move " + (x + 120) + " " + (y + 30), "move " + (x - 30) + " " + (y + 120), "release", "wait 1");
	}

	public void Dispose()
	{
		Console.SetOut(console);
		PlayerLoop.Reset();
		File.Delete(prefsPath);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
	}
}
