/*
 * Tests for screen navigation, the back key, pack unlocking, crown counting and the ending. Most
 * tests start a Session from a PlayerPrefs file written by WithPrefs, with lines built by Cleared.
 * Some reach into Game, Record and Page directly to set up a state or to check a rule without
 * playing every move.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class NavigationTests
{
	/// <summary>
	/// A session whose saved progress starts with these PlayerPrefs lines.
	/// </summary>
	static Session WithPrefs(IEnumerable<string> lines)
	{
		// A random Guid in "N" format (32 hex digits, no hyphens) gives every session its own
		// file, so tests never share progress.
		string path = Path.Combine(Path.GetTempPath(), "nav-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllLines(path, lines);
		return new Session(path);
	}

	/// <summary>
	/// Every puzzle of the packs cleared, shown and unlocked, but for the puzzles "type-pack-puzzle" in skip.
	/// </summary>
	static List<string> Cleared(int[] packsPerType, string skip)
	{
		List<string> lines = new List<string>();
		for (int t = 0; t < packsPerType.Length; t++) {
			for (int p = 0; p < packsPerType[t]; p++) {
				for (int q = 0; q < 5; q++) {
					// The skip check is a plain substring test, so several keys can be listed
					// separated by spaces. For example, packs {3} with skip "0-1-0 0-2-4" write 13
					// cleared puzzles, plus 3 shown lines and 3 unlock lines.
					if (skip.Contains(t + "-" + p + "-" + q) == false) {
						lines.Add(Record.playerPrefsPrefix + t + "-" + p + "-" + q + "=1");
					}
				}
				lines.Add(Record.playerPrefsShown + t + "-" + p + "=1");
				lines.Add(Record.playerPrefsUnlock + t + "-" + p + "=1");
			}
		}
		return lines;
	}

	/// <summary>
	/// Plays the lines, then returns the screen.
	/// </summary>
	static string Shows(Session s, params string[] lines)
	{
		s.Do(lines);
		return s.Screen();
	}

	[Fact]
	public void DifficultySelectShowsCrownsAndLocksAndOpensOnlyOpenTypes()
	{
		// With only 2x2 pack 1 complete, 2x2 shows 1 of its 3 crowns. 3x3 is open from the start,
		// and 3x4 stays locked.
		using (Session s = WithPrefs(Cleared(new int[] { 1 }, ""))) {
			string screen = Shows(s, "click Levels");
			Assert.Contains("Crowns2x2: \"1/3\"", screen);
			Assert.Contains("Crowns3x3: \"0/5\"", screen);
			Assert.DoesNotContain("Lock2x2", screen);
			Assert.DoesNotContain("Lock3x3", screen);
			Assert.Contains("Lock3x4: sprite lock", screen);

			// Clicking a locked type must not open its pack list.
			Assert.DoesNotContain("[PackList]", Shows(s, "click Type3x4"));
			Assert.StartsWith("[StartScene]", Shows(s, "click TypeSelectBack"));
			Assert.Contains("Pack 3: button", Shows(s, "click Levels", "click Type2x2"));
		}
	}

	[Fact]
	public void PackListOpensAtTheRecentPackAndStartsOnlyOpenPacks()
	{
		List<string> prefs = Cleared(new int[] { 0, 1 }, "");
		// 3x3 packs 2 to 4 are unlocked, and pack 4 has two of its five puzzles cleared. The
		// recent keys point at type 1, index 3, so the list opens at pack 4.
		prefs.AddRange(new string[] { Record.playerPrefsUnlock + "1-1=1", Record.playerPrefsUnlock + "1-2=1", Record.playerPrefsUnlock + "1-3=1", Record.playerPrefsShown + "1-3=1",
			Record.playerPrefsPrefix + "1-3-0=1", Record.playerPrefsPrefix + "1-3-1=1", Record.playerPrefsRecentPrefix + "GameType=1", Record.playerPrefsRecentPrefix + "GameTypeIndex=3" });
		using (Session s = WithPrefs(prefs)) {
			string screen = Shows(s, "click Levels", "click Type3x3");
			Assert.Contains("Star4: sprite star_on\n      Crown: sprite crown\n    Pack 2", screen);
			// Pack 4's two cleared puzzles show as two lit stars, followed by unlit ones.
			Assert.Contains("Number: \"4\"\n      Star0: sprite star_on\n      Star1: sprite star_on\n      Star2: sprite star_off", screen);
			Assert.Contains("Star4: sprite star_off\n      Lock: sprite lock\n", screen);

			// The locked pack 5 sits beside pack 4 in the row that the list moved up to the top.
			Assert.StartsWith("[PackList]", Shows(s, "press 360 700", "release", "wait 1"));
			Assert.StartsWith("[GameTypeSelect]", Shows(s, "click PackListBack"));
			// The first slot of the row moved up to the top, at (120, 940), opens pack 4's first
			// puzzle.
			Assert.Contains("PackNumber: \"4 - 1\"", Shows(s, "click Type3x3", "press 120 940", "release", "wait 2"));
		}
	}

	[Fact]
	public void BackKeyClosesThePopupsThenGoesBackAScreenAndQuitsOnTheStartScreen()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			// The hint popup is opened first, then its confirm box, so the back key has two popups
			// to close in turn.
			Assert.Contains("MessageBox: sprite message_box", Shows(s, "click Hint", "wait 1", "click UseHint"));
			// The first back closes only the confirm box and leaves the hint popup up.
			string screen = Shows(s, "back");
			Assert.Contains("[HintPopup]", screen);
			Assert.DoesNotContain("MessageBox", screen);
			Assert.StartsWith("[GameScene]", screen = Shows(s, "back"));
			Assert.DoesNotContain("[HintPopup]", screen);
			Assert.StartsWith("[StartScene]", Shows(s, "back"));
			Assert.StartsWith("[PackList]", Shows(s, "click Levels", "click Type2x2"));
			Assert.StartsWith("[GameTypeSelect]", Shows(s, "back"));
			Assert.StartsWith("[StartScene]", Shows(s, "back"));
			// Back quits only from the start screen, so nothing has requested a quit yet.
			Assert.False(PlayerLoop.QuitRequested);
			s.Do("back");
			Assert.True(PlayerLoop.QuitRequested);
		}
	}

	[Fact]
	public void ClearingTheLastPuzzleOfATypeFadesInTheDifficultySelectWithTheNextTypeNew()
	{
		// The save clears all of 2x2 except pack 2 puzzle 1 and pack 3 puzzle 5. Recent index 1
		// makes Play open pack 2.
		List<string> prefs = Cleared(new int[] { 3 }, "0-1-0 0-2-4");
		prefs.AddRange(new string[] { Record.playerPrefsRecentPrefix + "GameTypeIndex=1" });
		using (Session s = WithPrefs(prefs)) {
			// 2x2 pack 2 puzzle 1, cleared by its hint, completes the pack first: GREAT with its band.
			s.Do("click Play", "wait 3", "click GuideClose", "wait 1", "click Hint", "wait 1", "click UseHint", "click Yes", "wait 5");
			Assert.Contains("ResultGreatInner: sprite result_inner", s.Screen());
			// Closing the result and typing "3 - 5" moves on to the last unsolved 2x2 puzzle.
			s.Do("wait 1", "click PopupClose", "number 3 - 5", "wait 3");

			// 2x2 pack 3 puzzle 5: tile 4 a half turn, tile 3 a clockwise quarter, tiles 3-4 a half turn.
			s.Do("press 540 551", "release");
			s.Do("press 660 551", "move 660 581", "move 540 671", "move 420 561", "release", "wait 1", "press 540 551", "release");
			s.Do("press 180 551", "release", "press 300 551", "move 300 521", "move 150 431", "release", "wait 1", "press 180 551", "release");
			s.Do("press 180 551", "move 540 551", "release", "press 480 551", "move 480 581", "move 360 671", "move 240 561", "release");
			string screen = Shows(s, "wait 1");
			Assert.Contains("ResultGreatChar4: sprite result_t", screen);
			Assert.Contains("ResultGreatInner: sprite result_inner", screen);

			// At 2.2 seconds the difficulty select is part way through its fade over the result,
			// so both screens are in the dump.
			screen = Shows(s, "wait 2.2");
			Assert.Contains("[GamePopup]", screen);
			Assert.DoesNotContain("ResultGreat", screen);
			Assert.Contains("[GameTypeSelect]", screen);
			float alpha = s.Manager.gameTypeSelectScene.GetComponent<GameTypeSelect>().fadeWidget.alpha;
			Assert.InRange(alpha, 0.01f, 0.99f);

			screen = Shows(s, "wait 1.5");
			Assert.StartsWith("[GameTypeSelect]", screen);
			Assert.DoesNotContain("[GamePopup]", screen);
			// All three 2x2 packs are now complete, so every crown is won and 3x3 is marked new.
			Assert.Contains("Crowns2x2: \"3/3\"", screen);
			Assert.Contains("New3x3: sprite new", screen);
			Assert.StartsWith("[StartScene]", Shows(s, "back"));
		}
	}

	/// <summary>
	/// One move through the game's own objects, as HintPlayer plays one: anticlockwise counts quarter turns.
	/// </summary>
	static void Move(Session s, int start, int end, int anticlockwise)
	{
		Game game = s.Manager.game;
		// Clearing any selection left by the previous move keeps Select from extending it.
		game.Unselect();
		game.SetCurrentState(ControlState.Select);
		game.SetStartSelectedIndex(start);
		game.SetEndSelectedIndex(end);
		game.Select(true);
		game.UpdatePivot();
		game.RotateForHint(anticlockwise);
		s.Do("wait 1");
	}

	[Fact]
	public void EveryCrownWonPlaysTheEndingAndHomeReturnsToTheStartScreen()
	{
		// The save clears every puzzle of all six types except 5x5 pack 1 puzzle 1. The three
		// moves below solve that puzzle.
		using (Session s = WithPrefs(Cleared(new int[] { 3, 5, 1, 1, 1, 1 }, "5-0-0"))) {
			s.Do("click Levels", "click Type5x5", "click Pack 1", "wait 3");
			Move(s, 6, 14, 2);
			Move(s, 2, 2, 3);
			Move(s, 2, 13, 2);
			Assert.Contains("ResultGreatChar0", s.Screen());

			string screen = Shows(s, "wait 3.5");
			Assert.Contains("[EndingScene]", screen);
			// The board has slid up off the screen.
			Assert.Contains("@ (72,1889)", screen);
			Assert.Contains("GrowUp: sprite ending_grow_up", Shows(s, "wait 1"));
			Assert.True(GameObject.Find("EndingBackground").GetComponent<UITexture>().uvRect.x > 0);
			// The ending covers the game screen: taps on its buttons reach nothing.
			string leftCount = Array.Find(screen.Split('\n'), line => line.Contains("LeftCount"));
			screen = Shows(s, "click Hint", "click Prev", "click Reset");
			Assert.DoesNotContain("[HintPopup]", screen);
			Assert.Contains("PackNumber: \"1 - 1\"", screen);
			Assert.Contains(leftCount, screen);
			Assert.Contains("EndingHome: button", Shows(s, "wait 1"));

			Assert.Equal("[StartScene]", Shows(s, "click EndingHome").Split('\n')[0]);
			screen = s.Screen();
			Assert.DoesNotContain("[EndingScene]", screen);
			Assert.DoesNotContain("[HintPopup]", screen);
			Assert.DoesNotContain("[GameScene]", screen);
			// The closed result popup no longer takes the back key.
			s.Do("back");
			Assert.True(PlayerLoop.QuitRequested);
		}
	}

	[Fact]
	public void UnlockingCrossesIntoTheNextTypeOnlyAfterTheLastPackIsComplete()
	{
		using (Session s = new Session()) {
			Record r = new Record();
			// At the start, only pack 1 of 2x2 and pack 1 of 3x3 are open.
			Assert.True(r.IsUnock(GameType._2x2, 0));
			Assert.True(r.IsUnock(GameType._3x3, 0));
			Assert.False(r.IsUnock(GameType._2x2, 1));
			Assert.False(r.IsUnock(GameType._3x4, 0));

			for (int q = 0; q < 5; q++) {
				Assert.False(r.IsUnock(GameType._3x4, 0));
				// 3x4 stays locked until the fifth puzzle of 3x3 pack index 4, the last pack, is
				// cleared.
				r.Clear(GameType._3x3, 4, q);
			}
			Assert.True(r.IsUnock(GameType._3x4, 0));
			// Completing the last 3x3 pack does not unlock 3x3's own second pack.
			Assert.False(r.IsUnock(GameType._3x3, 1));

			for (int q = 0; q < 5; q++) {
				r.Clear(GameType._4x5, 0, q);
				r.Clear(GameType._5x5, 0, q);
			}
			Assert.True(r.IsUnock(GameType._5x5, 0));
			// Types run from index 0 to 5, so completing 5x5 must not write an unlock key for a
			// type 6.
			Assert.DoesNotContain(Record.playerPrefsUnlock + "6", File.ReadAllText(s.prefsPath));
		}
	}

	[Fact]
	public void CrownCountsOnlyPacksWithAllFivePuzzlesClear()
	{
		using (Session s = new Session()) {
			Record r = new Record();
			for (int q = 0; q < 5; q++) {
				// 3x3 pack index 2 gets all five puzzles and pack index 0 only four, so exactly
				// one crown is counted.
				r.Clear(GameType._3x3, 2, q);
				if (q < 4) {
					r.Clear(GameType._3x3, 0, q);
				}
			}
			s.Manager.UpdateCrownInfo();
			CrownInfo info = s.Manager.GetCrownInfo(GameType._3x3);
			Assert.Equal(1, info.current);
			Assert.Equal(5, info.max);
			Assert.Equal(0, s.Manager.GetCrownInfo(GameType._2x2).current);
			Assert.Equal(3, s.Manager.GetCrownInfo(GameType._2x2).max);
		}
	}

	[Fact]
	public void BackKeyGoesToThePopupFirstElseWherePrevPageSays()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			// A popup with no close event swallows the key.
			Page.popup = new GameObject("Bare").AddComponent<Popup>();
			Assert.StartsWith("[GameScene]", Shows(s, "back"));
			Page.popup = null;

			// The list opened from the game goes back to the same board.
			Assert.StartsWith("[PackList]", Shows(s, "click List"));
			Assert.StartsWith("[GameScene]", Shows(s, "back", "wait 1"));
			// Going back from the list returns to the same board with its tiles unchanged.
			Assert.Equal("1,0,0,1", s.Tiles());

			// Page.PrevPage by its target; None leaves the target as it was.
			GamePage gamePage = s.Manager.gameScene.GetComponent<GamePage>();
			// Setting PackList and then None leaves PackList as the target, because None never
			// overwrites it.
			gamePage.SetPrevPage(Page.PageType.PackList);
			gamePage.SetPrevPage(Page.PageType.None);
			gamePage.PrevPage();
			Assert.StartsWith("[PackList]", s.Screen());
			// The list's own PrevPage returns to the game screen before the next target, Pack, is
			// tried.
			s.Manager.packListUI.PrevPage();
			s.Do("wait 1");
			gamePage.SetPrevPage(Page.PageType.Pack);
			gamePage.PrevPage();
			Assert.StartsWith("[GameTypeSelect]", s.Screen());
		}
	}
}
