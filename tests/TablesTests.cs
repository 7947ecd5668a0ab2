using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TablesTests
{
	/// <summary>
	/// The moves after each puzzle's hint, in table order (type, pack, puzzle), each as
	/// "top-left tile (row by row, from 1):width x height:turn", the turn as the table writes it
	/// (the game's is 4 minus it).
	/// </summary>
	static readonly string[] rest = {
		"", "3:1x1:1", "", "", "1:2x2:2",
		"", "", "1:1x1:3", "1:1x1:2", "4:1x1:3",
		"", "1:2x1:2", "3:1x1:3", "1:1x1:1", "3:1x1:1 3:2x1:2",
		"", "", "2:1x1:1", "1:3x3:3", "1:3x2:2",
		"", "4:1x2:2", "1:2x3:2", "2:2x2:2", "2:1x1:1 4:2x2:1",
		"2:2x2:1", "2:2x3:2", "5:1x1:1", "3:1x1:1 4:3x2:2", "4:1x1:1 5:1x1:1",
		"5:2x2:3", "6:1x1:2", "1:1x1:1 7:3x1:2", "4:2x2:3 1:1x3:2", "1:3x3:1 4:2x2:1",
		"5:2x2:2", "2:1x1:1 5:1x1:1", "4:1x2:2 4:2x2:2", "1:3x2:2 8:1x1:2", "2:2x2:2 2:2x3:2",
		"3:1x1:3", "2:2x2:2 7:1x2:2", "4:3x3:1 8:1x1:3", "1:1x4:2 7:1x1:1", "10:1x1:1 12:1x1:3",
		"1:3x3:3", "12:1x2:2 3:2x3:2", "14:3x1:2 15:1x1:1", "6:1x2:2 13:1x1:2", "1:1x1:2 10:2x2:2",
		"11:2x2:2", "6:2x3:2 8:1x3:2", "11:2x2:3 1:3x5:2", "1:4x4:2 11:2x3:2", "9:2x2:2 15:1x1:3",
		"3:1x1:1 3:2x3:2", "3:2x2:2 16:1x1:1", "16:3x1:2 22:2x1:2", "3:3x3:1 4:1x5:2", "12:2x1:2 12:4x2:2",
	};

	[Fact]
	public void EveryPuzzleIsSolvedByItsHintThenItsSolution()
	{
		using (Session s = new Session()) {
			GameManager gm = s.Manager;
			gm.property.hintSelectInterval = 0f;
			List<string> unsolved = new List<string>();
			int n = 0;
			for (int type = 0; type < 6; type++) {
				for (int pack = 0; pack < gm.GetMaxPackCountFromGameType((GameType)type); pack++) {
					for (int puzzle = 0; puzzle < 5; puzzle++, n++) {
						gm.NewGame((GameType)type, pack, puzzle, false, true);
						// A pack's first showing is its answer board: a release dismisses it.
						Until(() => Ready(gm, pack, puzzle), () => Input.PressMouseButtonUp(0));
						Board board = gm.game.GetBoard();
						Play(gm, board.GetHintInfo());
						foreach (string move in rest[n].Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
							string[] f = move.Split(':', 'x');
							int first = int.Parse(f[0]) - 1, w = int.Parse(f[1]), h = int.Parse(f[2]);
							HintInfo info = new HintInfo { lstHintTile = new List<int>(), rotate = 4 - int.Parse(f[3]) };
							for (int y = 0; y < h; y++) {
								for (int x = 0; x < w; x++) {
									info.lstHintTile.Add(first + x + y * board.GetBoardWidth());
								}
							}
							Play(gm, info);
						}
						Until(() => gm.GetCurrentClear(), null, 60);
						if (gm.GetCurrentClear() == false) {
							unsolved.Add((GameType)type + " " + (pack + 1) + " - " + (puzzle + 1));
						}
					}
				}
			}
			Assert.Equal(60, n);
			Assert.Empty(unsolved);
		}
	}

	static bool Ready(GameManager gm, int pack, int puzzle)
	{
		Board b = gm.game.GetBoard();
		return b != null && b.GetcurrentState() == Board.State.Game && gm.GetCurrentGameTypeIndex() == pack
			&& gm.GetCurrentPuzzleIndex() == puzzle && gm.game.GetCurrentState() == ControlState.Select;
	}

	/// <summary>
	/// One move played by the game's own hint player, to its end.
	/// </summary>
	static void Play(GameManager gm, HintInfo info)
	{
		HintPlayer player = gm.game.gameObject.AddComponent<HintPlayer>();
		player.game = gm.game;
		player.hintInfo = info;
		Until(() => gm.game.gameObject.GetComponent<HintPlayer>() == null, null);
	}

	/// <summary>
	/// Runs frames until the condition holds (at most the given number of frames).
	/// </summary>
	static void Until(Func<bool> done, Action each, int frames = 1800)
	{
		for (int i = 0; i < frames && done() == false; i++) {
			if (each != null) {
				each();
			}
			PlayerLoop.Frame();
		}
	}
}
