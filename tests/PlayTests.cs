using System;
using System.IO;
using UnityEngine;
using Xunit;

// Play on, solving, the result popup and the game screen, then their rules.
public class PlayTests
{
	// Tile centres on a 2x2 board: x 180 | 540, y 911 (top) | 551 (bottom).

	// Selects the rectangle from one tile to another: press, drag, release.
	static void Pick(Session s, int x1, int y1, int x2, int y2)
	{
		s.Do("press " + x1 + " " + y1, "move " + x2 + " " + y2, "release");
	}

	// Turns the selection centred on (cx, cy): the drag starts 150 px right of the centre and ends
	// deg degrees round it (anticlockwise positive); the finger lifts and the snap plays.
	static void Drag(Session s, int cx, int cy, double deg)
	{
		double r = deg * Math.PI / 180;
		s.Do("press " + (cx + 120) + " " + cy, "move " + (cx + 150) + " " + cy,
			"move " + Math.Round(cx + 150 * Math.Cos(r)) + " " + Math.Round(cy + 150 * Math.Sin(r)), "release", "wait 1");
	}

	static void Tap(Session s)
	{
		s.Do("press 360 600", "release", "wait 1");
	}

	// The first back after the popup's way on goes back a screen; Play comes back to the board.
	static void BackAndPlay(Session s)
	{
		s.Do("back");
		Assert.StartsWith("[StartScene]", s.Screen());
		s.Do("click Play", "wait 1");
	}

	static void ClearFirstPuzzle(Session s)
	{
		Pick(s, 180, 911, 180, 911);
		Drag(s, 180, 911, 90);
		s.Do("wait 1");
	}

	// From the first puzzle to 2x2 pack 2's first (opened through Record), past its answer board.
	static void GoToPack2(Session s)
	{
		new Record().Unlock(GameType._2x2, 1);
		s.Do("number 2 - 1", "wait 1.5", "press 360 600", "release", "wait 3", "click GuideClose", "wait 1");
	}

	[Fact]
	public void PlayShowsTheAnswerBoardOnceThenResumesTheLiveBoardOrTheRecentPuzzle()
	{
		string copy = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		using (Session s = new Session()) {
			s.Do("click Play", "wait 0.6");
			string screen = s.Screen();
			Assert.Contains("Board Answer 2x2, ShowAnswer", screen);
			Assert.Contains("AnswerPackIndex: \"1\"", screen);
			s.Do("press 360 600", "release", "wait 3", "click GuideClose", "wait 1");
			Assert.Contains("Board Game 2x2, Game", s.Screen());

			s.Do("click Next", "wait 3", "click GuideClose", "wait 1");
			Pick(s, 180, 911, 180, 911);
			Drag(s, 180, 911, 90);
			Tap(s);
			s.Do("click Home");
			Assert.Contains("[StartScene]", s.Screen());
			s.Do("click Play", "wait 1");
			screen = s.Screen();
			Assert.Contains("PackNumber: \"1 - 2\"", screen);
			Assert.Contains("no_2", screen);
			Assert.Equal("1,1,1,1", s.Tiles());
			File.Copy(s.prefsPath, copy);
		}
		using (Session s = new Session(copy)) {
			s.Do("click Play", "wait 1.5");
			string screen = s.Screen();
			Assert.Contains("Board Game 2x2", screen);
			Assert.Contains("PackNumber: \"1 - 2\"", screen);
			Assert.Equal("0,1,1,1", s.Tiles());
		}
	}

	[Fact]
	public void SolvingSelectsTurnsCountsMovesAndEndsInAClearOrAFail()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			Record record = new Record();
			foreach (int i in new int[] { 0, 1, 3 }) {
				record.Clear(GameType._2x2, 0, i);
			}
			s.Do("number 1 - 3", "wait 3", "click GuideClose", "wait 1");
			Pick(s, 180, 551, 540, 551);
			Assert.Contains("Unselect: button", s.Screen());
			s.Do("click Unselect", "wait 1");
			Assert.DoesNotContain("Unselect: button", s.Screen());
			Assert.Contains("no_3", s.Screen());
			Pick(s, 180, 551, 540, 551);
			Drag(s, 360, 551, 60);
			s.Do("wait 1");
			Assert.Equal("0,0,0,1", s.Tiles());
			Assert.Contains("result_c", s.Screen());
			Assert.Contains("no_2", s.Screen());
			Assert.True(record.IsClear(GameType._2x2, 0, 2));

			// Three moves that change the tiles but miss the key: the fail popup.
			s.Do("number 1 - 5", "wait 3", "click GuideClose", "wait 1");
			for (int i = 0; i < 3; i++) {
				Pick(s, 540, 911, 540, 911);
				Drag(s, 540, 911, 90);
				Tap(s);
			}
			Assert.Contains("result_f", s.Screen());
			Assert.Contains("no_0", s.Screen());
			s.Do("click Retry", "wait 2");
			BackAndPlay(s);
			Assert.Equal("1,0,1,0", s.Tiles());

			// A quarter turn of one tile, then a half turn of the square: the pack's last star.
			Pick(s, 180, 551, 180, 551);
			Drag(s, 180, 551, -90);
			Tap(s);
			Assert.Contains("no_2", s.Screen());
			Assert.False(record.IsUnock(GameType._2x2, 1));
			Pick(s, 180, 911, 540, 551);
			Drag(s, 360, 731, 170);
			s.Do("wait 1");
			Assert.Equal("0,0,0,1", s.Tiles());
			string screen = s.Screen();
			Assert.Contains("result_g", screen);
			Assert.Contains("Star5: sprite level_star", screen);
			Assert.True(record.IsUnock(GameType._2x2, 1));
		}
	}

	[Fact]
	public void ResultPopupShowsThePackAndItsButtonsAct()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			ClearFirstPuzzle(s);
			string screen = s.Screen();
			Assert.Contains("Star1: sprite level_star", screen);
			Assert.Contains("Current1: sprite level_current", screen);
			Assert.DoesNotContain("Star2:", screen);
			Assert.DoesNotContain("Crown:", screen);
			Assert.Contains("NextPack: button (dimmed)", screen);
			s.Do("click NextPack", "click PopupClose");
			Assert.DoesNotContain("[GamePopup]", s.Screen());

			s.Do("click Reset", "wait 2", "click GuideClose", "wait 1");
			ClearFirstPuzzle(s);
			s.Do("click PopupNext", "wait 3");
			Assert.Contains("PackNumber: \"1 - 2\"", s.Screen());
			BackAndPlay(s);

			// Once the pack's last puzzle has been shown, Next opens the puzzle picker.
			s.Do("number 1 - 5", "wait 3", "number 1 - 1", "wait 3", "click GuideClose", "wait 1");
			ClearFirstPuzzle(s);
			s.Do("click PopupNext");
			Assert.Contains("Puzzle3: button", s.Screen());
			s.Do("click Puzzle3", "wait 3");
			Assert.Contains("PackNumber: \"1 - 3\"", s.Screen());
			BackAndPlay(s);

			// The pack's last clear: crown, and Next pack opens the next pack.
			Record record = new Record();
			foreach (int i in new int[] { 1, 3, 4 }) {
				record.Clear(GameType._2x2, 0, i);
			}
			s.Do("click GuideClose", "wait 1");
			Pick(s, 180, 551, 540, 551);
			Drag(s, 360, 551, 60);
			s.Do("wait 2");
			screen = s.Screen();
			Assert.Contains("Crown: sprite crown", screen);
			Assert.Contains("NextPack: button\n", screen);
			s.Do("click NextPack", "wait 1.5");
			Assert.Contains("PackNumber: \"2 - 1\"", s.Screen());
			s.Do("press 360 600", "release", "wait 3", "click GuideClose", "wait 1");
			BackAndPlay(s);
		}
	}

	[Fact]
	public void GameScreenStepsResetsLeavesAndBlendsThePalette()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			string screen = s.Screen();
			Assert.Contains("Difficulty: \"EASY / 2 X 2\"", screen);
			Assert.Contains("PackNumber: \"1 - 1\"", screen);
			Assert.Contains("LeftCount: sprite no_3", screen);
			Assert.Contains("Prev: button (dimmed)", screen);
			Assert.Contains("Next: button\n", screen);
			// A tap on the dimmed Prev leaves it dimmed.
			s.Do("click Prev", "wait 1");
			Assert.Contains("Prev: button (dimmed)", s.Screen());

			Pick(s, 540, 911, 540, 911);
			Drag(s, 540, 911, 90);
			s.Do("click Reset", "wait 2", "click GuideClose", "wait 1");
			Assert.Equal("1,0,0,1", s.Tiles());
			s.Do("click Next", "wait 3", "click GuideClose", "wait 1");
			Assert.Contains("PackNumber: \"1 - 2\"", s.Screen());
			Assert.Contains("Prev: button\n", s.Screen());
			s.Do("click Prev", "wait 3", "click GuideClose", "wait 1");
			Assert.Contains("PackNumber: \"1 - 1\"", s.Screen());
			s.Do("click List");
			Assert.Contains("[PackList]", s.Screen());
			s.Do("click PackListBack", "wait 1", "click Home");
			Assert.Contains("[StartScene]", s.Screen());

			// Pack 2's colours: the palette blends to them over the board change.
			s.Do("click Play", "wait 1");
			MainColor palette = s.Manager.mainColor;
			Color from = palette.GetColor(0);
			Color to = s.Manager.GetColorSet(s.Manager.GetPackSet(1).colorIndex).lstColor[0];
			new Record().Unlock(GameType._2x2, 1);
			s.Do("number 2 - 1", "wait 0.6");
			Color mid = palette.GetColor(0);
			Assert.True(mid.r > from.r && mid.r < to.r && mid.b < from.b && mid.b > to.b);
			s.Do("wait 1");
			Assert.Equal(to, palette.GetColor(0));
		}
	}

	[Fact]
	public void TheBottomRowOfATallBoardTakesItsOwnTaps()
	{
		using (Session s = new Session()) {
			new Record().Unlock(GameType._3x4, 0);
			s.Do("click Levels", "click Type3x4", "click Pack 1", "wait 1");
			Tap(s);
			s.Do("wait 2");
			// 3x4's bottom-left tile, the one nearest Prev.
			Assert.Contains(" @ (120,251)", s.Screen());
			s.Do("press 120 251", "release");
			string screen = s.Screen();
			Assert.Contains("Unselect: button", screen);
			Assert.Contains("PackNumber: \"1 - 1\"", screen);
			// A drag from inside the selected tile's upper-right quarter turns it: the unselect
			// button keeps to the frame's corner.
			string before = s.Tiles();
			s.Do("press 180 310", "move 180 340", "move 50 320", "release", "wait 1");
			Assert.NotEqual(before, s.Tiles());
		}
	}

	[Fact]
	public void ADragSnapsToTheTurnsItsShapeAllowsAndStepsTheNumbers()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			GoToPack2(s);
			Assert.Equal("2,7,3,9", s.Tiles());
			// One tile of four states (2-5): a quarter anticlockwise steps it down one, wrapping.
			Pick(s, 180, 911, 180, 911);
			string seen = "";
			foreach (double deg in new double[] { 10, 20, 130, 140, -20, -130, -140 }) {
				Drag(s, 180, 911, deg);
				seen += s.Board.GetTile(0).tileNumber + " ";
			}
			Assert.Equal("2 5 4 2 3 4 2 ", seen);
			Tap(s);
			Assert.Contains("no_3", s.Screen());
			// Two tiles side by side turn only by halves, each number two steps on.
			Pick(s, 180, 911, 540, 911);
			Drag(s, 360, 911, 10);
			Assert.Equal("2,7,3,9", s.Tiles());
			Drag(s, 360, 911, 20);
			Assert.Equal("9,4,3,9", s.Tiles());
		}
	}

	[Fact]
	public void AQuarterTurnOfASquareReSortsTheTilesIntoTheirCells()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			GoToPack2(s);
			Pick(s, 180, 911, 540, 551);
			Drag(s, 360, 731, 90);
			Assert.Equal("6,8,5,2", s.Tiles());
			Assert.Contains("6 @ (180,911)  8 @ (540,911)", s.Screen());
			Assert.Contains("5 @ (180,551)  2 @ (540,551)", s.Screen());
			for (int i = 0; i < 4; i++) {
				Assert.Equal(i, s.Board.GetTile(i).tileIndex);
			}
			Drag(s, 360, 731, -90);
			Assert.Equal("2,7,3,9", s.Tiles());
		}
	}

	[Fact]
	public void AFifthClearUnlocksTheNextPackOrTheNextTypesFirst()
	{
		using (Session s = new Session()) {
			Record record = new Record();
			for (int i = 0; i < 5; i++) {
				Assert.False(record.IsUnock(GameType._2x2, 1));
				Assert.False(record.IsUnock(GameType._4x4, 0));
				record.Clear(GameType._2x2, 0, i);
				record.Clear(GameType._3x4, 0, i);
				record.Clear(GameType._5x5, 0, i);
			}
			Assert.True(record.IsUnock(GameType._2x2, 1));
			Assert.False(record.IsUnock(GameType._2x2, 2));
			Assert.True(record.IsUnock(GameType._4x4, 0));
			Assert.False(record.IsUnock(GameType._4x5, 0));
		}
	}

	static string Where(GameManager gm)
	{
		return gm.GetCurrentGameType() + " " + gm.GetCurrentGameTypeIndex() + " " + gm.GetCurrentPuzzleIndex();
	}

	[Fact]
	public void PrevAndNextStepAcrossPacksAndTypesButNotIntoALockedPack()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			GameManager gm = s.Manager;
			Record record = new Record();
			record.Shown(GameType._2x2, 1);
			record.Shown(GameType._2x2, 2);
			record.Shown(GameType._3x3, 0);
			gm.PrevGame();
			s.Do("wait 2");
			Assert.Equal("_2x2 0 0", Where(gm));

			s.Do("number 1 - 5", "wait 2");
			Assert.Equal(0.5f, gm.nextGameButton.alpha);
			gm.NextGame();
			s.Do("wait 2");
			Assert.Equal("_2x2 0 4", Where(gm));
			record.Unlock(GameType._2x2, 1);
			gm.NextGame();
			s.Do("wait 2");
			Assert.Equal("_2x2 1 0", Where(gm));
			gm.PrevGame();
			s.Do("wait 2");
			Assert.Equal("_2x2 0 4", Where(gm));

			gm.NewGame(GameType._3x3, 0, 0);
			s.Do("wait 2");
			Assert.Contains("EASY / 3 X 3", s.Screen());
			gm.PrevGame();
			s.Do("wait 2");
			Assert.Equal("_2x2 2 4", Where(gm));
			Assert.Equal(1f, gm.nextGameButton.alpha);
			gm.NextGame();
			Assert.Contains("[PackList]", s.Screen());

			for (int p = 0; p < 3; p++) {
				for (int i = 0; i < 5; i++) {
					record.Clear(GameType._2x2, p, i);
				}
			}
			gm.UpdateCrownInfo();
			s.Do("click PackListBack", "wait 1");
			gm.NextGame();
			s.Do("wait 2");
			Assert.Equal("_3x3 0 0", Where(gm));
		}
	}
}
