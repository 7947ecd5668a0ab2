/*
 * Tests for hints, guides and tutorial overlays, plus the rules beneath them. Each test drives a
 * Session through scripted commands ("click", "press", "move", "release", "wait", "number",
 * "back") and then checks the screen dump, the Tiles() string, game states and saved Record
 * values. PlayerLoop.Frame is called directly where a test has to sample an animation frame by
 * frame. The private GameManager parsers are reached through reflection. Every Session sits in a
 * using block, so it is disposed even when an assertion fails.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Hints (popup, confirm box, replay, free hint) and the guides with their tutorial
/// overlays; then the rules they rest on.
/// </summary>
public class HintGuideTests
{
	/// <summary>
	/// Advances exactly n frames without a script, so a test can catch a tween part way through, as
	/// the guide-close check does after six frames.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			PlayerLoop.Frame();
		}
	}

	/// <summary>
	/// Reflection reaches private instance methods. A misspelled name makes GetMethod return null,
	/// and the Invoke call then throws. An exception thrown inside the method arrives wrapped in
	/// TargetInvocationException. Invoke also writes any ref or out results back into args, which
	/// is why callers read results from the array.
	/// </summary>
	static object Call(GameManager manager, string method, params object[] args)
	{
		return typeof(GameManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, args);
	}

	[Fact]
	public void HintPopupFreeHintAndUseReplayTheFirstMoveThenPlayGoesOn()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			// Jumps to puzzle "1 - 2" through the number field and waits out the guide animation.
			// It then closes the guide so the board takes input before the tiles are checked.
			s.Do("number 1 - 2", "wait 3", "click GuideClose", "wait 1");
			Assert.Equal("0,1,1,1", s.Tiles());

			s.Do("click Hint");
			string popup = s.Screen();
			// A fresh Record starts with two hints, so the popup shows "2" until the free hint
			// adds one.
			Assert.Contains("Board Hint 2x2", popup);
			Assert.Contains("HintCount: \"2\"", popup);
			s.Do("click FreeHint", "wait 1");
			Assert.Contains("HintCount: \"3\"", s.Screen());

			s.Do("click UseHint");
			Assert.Contains("Use a hint?", s.Screen());
			// Declining the confirm box must close it without spending anything, so the count
			// stays at 3.
			s.Do("click No");
			Assert.DoesNotContain("Use a hint?", s.Screen());
			Assert.Equal(3, s.Manager.GetHintCount());

			// Accepting spends one hint (3 becomes 2), hides the popup and hands control to the
			// replay, which is why the state is Demonstration.
			s.Do("click UseHint", "click Yes");
			Assert.Equal(2, s.Manager.GetHintCount());
			Assert.False(s.Manager.hintPopup.activeSelf);
			Assert.Equal(GameState.Demonstration, s.Manager.game.GetCurrentGameState());
			s.Do("wait 6");
			// The first move (tile 2, one turn) is played; the player goes on from there.
			Assert.Equal("0,0,1,1", s.Tiles());
			Assert.Equal(GameState.Normal, s.Manager.game.GetCurrentGameState());
			Assert.Equal(ControlState.Select, s.Manager.game.GetCurrentState());

			// A press and release at (180, 551) selects one tile, and Turn rotates it. The
			// resulting clear brings up the result popup.
			s.Do("press 180 551", "release");
			s.Turn(180, 551);
			s.Do("wait 2");
			Assert.Equal("0,0,0,1", s.Tiles());
			Assert.Contains("[GamePopup]", s.Screen());
		}
	}

	[Fact]
	public void GuidesOpenTheirLessonAndOverlaysAdvanceAndClose()
	{
		using (Session s = new Session()) {
			// From the start screen, Play and a tap at (360, 600) open the first puzzle, whose
			// guide shows pictures g1_1 and g1_0.
			s.Do("click Play", "wait 1", "press 360 600", "release", "wait 3");
			string guide = s.Screen();
			Assert.Contains("GuidePicture0: texture g1_1", guide);
			Assert.Contains("GuidePicture1: texture g1_0", guide);
			// While it is up it covers the screen: a tap on Next beneath it does nothing.
			s.Do("click Next", "wait 3");
			Assert.Contains("PackNumber: \"1 - 1\"", s.Screen());

			// Close plays the tweens, then the lesson's overlay opens.
			GameObject g = s.Manager.guide;
			UICamera.Click(GameObject.Find("GuideClose"));
			Frames(6);
			// Six frames into the close tween, the guide is both sliding down and shrinking, so
			// neither value has reached its end yet.
			Assert.InRange(g.transform.localPosition.y, -699f, -1f);
			Assert.InRange(g.transform.localScale.x, 0.11f, 0.99f);
			s.Do("wait 1");
			Assert.False(g.activeSelf);
			// Once hidden, the guide is back at the origin, so the next guide opens from the
			// centre.
			Assert.Equal(Vector3.zero, g.transform.localPosition);
			Assert.Contains("TutorialText0", s.Screen());

			// TutorialType1 cycles its pictures.
			UITexture picture0 = s.Manager.tutorialType[0].GetComponent<TutorialType1>().uiTex;
			// Forty frames are long enough for TutorialType1 to swap its texture. Exactly two
			// distinct textures must appear.
			HashSet<Texture> shown = new HashSet<Texture>();
			for (int i = 0; i < 40; i++) {
				PlayerLoop.Frame();
				shown.Add(picture0.mainTexture);
			}
			Assert.Equal(2, shown.Count);

			// A one-tile selection opens overlay 1, which swings its picture.
			s.Do("press 180 911", "release");
			string screen = s.Screen();
			Assert.DoesNotContain("TutorialText0", screen);
			Assert.Contains("TutorialText1", screen);
			Transform picture1 = s.Manager.tutorialType[1].GetComponent<TutorialType2>().uiTex.transform;
			Vector3 at = picture1.localPosition;
			Frames(10);
			Assert.NotEqual(at, picture1.localPosition);

			// The clear closes overlay 1.
			s.Turn(180, 911);
			s.Do("wait 2");
			Assert.Contains("[GamePopup]", s.Screen());
			Assert.False(s.Manager.tutorialType[1].activeSelf);

			// Puzzle 2's lesson starts at overlay 4; leaving the puzzle closes it.
			s.Do("click PopupNext", "wait 3");
			Assert.Contains("GuidePicture0: texture g1_2", s.Screen());
			Assert.Equal(Vector3.one, g.transform.localScale);
			s.Do("click GuideClose", "wait 1");
			Assert.Contains("TutorialText4", s.Screen());
			s.Do("click List", "wait 1", "click Pack 1", "wait 3");
			Assert.False(s.Manager.tutorialType[4].activeSelf);

			// Guides show on exactly the listed puzzles.
			Guide info = g.GetComponent<Guide>();
			g.SetActive(false);
			// Each row is game type, type index, puzzle index and whether the guide should stay
			// up. SetActive(true) lets the guide turn itself off for puzzles it has no lesson for.
			// The first four rows expect it to remain active and the last four expect it to be off
			// again.
			int[,] cases = { { 0, 0, 4, 1 }, { 0, 1, 1, 1 }, { 0, 2, 1, 1 }, { 1, 0, 0, 1 }, { 0, 1, 2, 0 }, { 0, 3, 0, 0 }, { 1, 0, 1, 0 }, { 2, 0, 0, 0 } };
			for (int i = 0; i < cases.GetLength(0); i++) {
				info.currGameType = cases[i, 0];
				info.currGameTypeIndex = cases[i, 1];
				info.currPuzzleIndex = cases[i, 2];
				g.SetActive(true);
				Assert.Equal(cases[i, 3] == 1, g.activeSelf);
				g.SetActive(false);
			}
		}
	}

	[Fact]
	public void AGuideLeftUpGoesOffWithItsScreenAndTheNextOpensItsOwn()
	{
		using (Session s = new Session()) {
			// "back" leaves the first puzzle's screen while its guide is still up. The 3x3 pack
			// then opens its own guide, g4_1.
			s.Do("click Play", "wait 1", "press 360 600", "release", "wait 3", "back");
			s.Do("click Levels", "click Type3x3", "click Pack 1", "wait 1", "press 360 600", "release", "wait 3");
			Assert.Contains("GuidePicture0: texture g4_1", s.Screen());
			s.Do("click GuideClose", "wait 1");
			// Closing the 3x3 guide must not bring up the 2x2 lesson's overlay.
			Assert.DoesNotContain("TutorialText0", s.Screen());
		}
	}

	[Fact]
	public void AHintGrowsItsRectangleStepByStepThenTurnsIt()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			s.Do("number 1 - 4", "wait 3", "click GuideClose", "wait 1", "click Hint", "click UseHint", "click Yes");
			Game game = s.Manager.game;
			List<string> sizes = new List<string>();
			// This samples 600 frames and records the selection size each time it changes during
			// the demonstration. Repeats of the same size are dropped, so only the growth steps
			// remain.
			for (int i = 0; i < 600; i++) {
				PlayerLoop.Frame();
				string size = game.selectedInner.width + "x" + game.selectedInner.height;
				if (game.GetCurrentGameState() == GameState.Demonstration && (sizes.Count == 0 || sizes[sizes.Count - 1] != size)) {
					sizes.Add(size);
				}
			}
			// Tile 1, then two wide, then the 2x2 square (tiles of 360).
			Assert.Equal(new[] { "360x360", "720x360", "720x720" }, sizes.GetRange(sizes.Count - 3, 3).ToArray());
			Assert.Equal("0,0,0,1", s.Tiles());
			// Puzzle "1 - 4" is stored zero-based as puzzle index 3, so the replayed clear is
			// saved under 2x2, pack 0, puzzle 3.
			Assert.True(new Record().IsClear(GameType._2x2, 0, 3));
		}
	}

	[Fact]
	public void ParseHintTileGivesTheRectangleOrShowsTheError()
	{
		using (Session s = new Session()) {
			GameManager m = s.Manager;
			List<int> tiles = new List<int>();
			// On a 3x3 board, the code "0522" must expand to the tiles 5, 6, 8 and 9.
			object[] args = { "0522", GameType._3x3, 0, 0, tiles };
			Call(m, "ParseHintTile", args);
			Assert.Equal(new[] { 5, 6, 8, 9 }, (List<int>)args[4]);

			// Off the right edge: only the start tile, and the error on screen.
			tiles.Clear();
			// The pack and puzzle indices 1 and 2 print one-based in the error, as "_4x4-2-3".
			args = new object[] { "0331", GameType._4x4, 1, 2, tiles };
			Call(m, "ParseHintTile", args);
			Assert.Equal(new[] { 3 }, tiles);
			tiles.Clear();
			// The three-character code "021" yields no tiles at all and adds its own error
			// message.
			args = new object[] { "021", GameType._2x2, 0, 0, tiles };
			Call(m, "ParseHintTile", args);
			Assert.Empty(tiles);
			// The errors appear in the output printed by the next Do call. The two messages are
			// joined with no separator.
			string printed = s.Do("wait 0.1");
			Assert.Contains("GUI: Hint Error: 0331 Position: _4x4-2-3Hint Tile Index Error: 021", printed);

			// A hint with no tiles, as that cell leaves it, replays nothing and hands play back.
			s.PlayFirstPuzzle();
			// lstGameType[0][0] gives the first pack's index into lstPackSet. That pack's
			// lstTileSet[0] then indexes m.lstTileSet.
			m.lstTileSet[m.lstPackSet[m.lstGameType[0][0]].lstTileSet[0]].hintInfo.lstHintTile.Clear();
			s.Do("click Hint", "click UseHint", "click Yes", "wait 3", "press 180 551", "release");
			// After an empty replay, the press and release select a tile and control reaches
			// Rotate. This shows that the replay handed play back to the player.
			Assert.Equal(ControlState.Rotate, m.game.GetCurrentState());
		}
	}

	[Fact]
	public void LoadTileSetSwapsRotateOneAndThreeAndCountsFromZero()
	{
		using (Session s = new Session()) {
			GameManager m = s.Manager;
			string[] rotate = { "1", "3", "2", "0", "x" };
			// The rotate values "1" and "3" swap, "2" and "0" stay as they are, and the unparsable
			// "x" ends up as 3.
			int[] expected = { 3, 1, 2, 0, 3 };
			for (int i = 0; i < rotate.Length; i++) {
				int index = (int)Call(m, "LoadTileSet", 0, "00010101", "0121", rotate[i], GameType._2x2, 0, 0);
				HintInfo hint = m.lstTileSet[index].hintInfo;
				Assert.Equal(expected[i], hint.rotate);
				// The code "0121" must give the tiles 0 and 1 in every case, whatever rotate value
				// is passed.
				Assert.Equal(new[] { 0, 1 }, hint.lstHintTile);
			}
			// From the table: 2x2 pack 1 puzzle 1 is "0111", 1.
			HintInfo first = m.lstTileSet[m.lstPackSet[m.lstGameType[0][0]].lstTileSet[0]].hintInfo;
			Assert.Equal(new[] { 0 }, first.lstHintTile);
			Assert.Equal(3, first.rotate);
		}
	}

	[Fact]
	public void HintCountIsCappedAtTenAndNoneLeftSpendsNothing()
	{
		using (Session s = new Session()) {
			// A new Record reads the same saved store as the game, so changes made here are what
			// the hint popup sees.
			Record record = new Record();
			Assert.Equal(2, record.GetHintCount());
			record.AddHintConunt(7);
			Assert.Equal(9, record.GetHintCount());
			record.AddHintConunt(5);
			// Adding 5 to 9 would give 14, but the count stops at 10.
			Assert.Equal(10, record.GetHintCount());

			s.PlayFirstPuzzle();
			// Taking 10 away leaves 0. UseHint then opens no confirm box.
			record.AddHintConunt(-10);
			s.Do("click Hint", "click UseHint");
			Assert.DoesNotContain("Use a hint?", s.Screen());
			// Calling ShowHint directly with no hints left still spends nothing and starts no
			// replay, so the tiles keep their starting "1,0,0,1".
			s.Manager.hintPopup.GetComponent<HintPopup>().ShowHint();
			s.Do("wait 3");
			Assert.Equal(0, record.GetHintCount());
			Assert.Equal(GameState.Normal, s.Manager.game.GetCurrentGameState());
			Assert.Equal("1,0,0,1", s.Tiles());
		}
	}
}
