/*
 * Tests for input handling. They cover jumping to a puzzle by typing its number, ignoring numbers
 * that name no open puzzle, pressed-button looks, the spinning title tile and the viewport camera
 * that tracks two markers. Screen coordinates in the scripts are UI positions shifted by (360,
 * 640), with y pointing up. For example, MusicOn at UI (-250, -330) is pressed at (110, 310).
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	[Fact]
	public void NumberFieldJumpsToThePuzzleItNamesAndLeavesTheTutorial()
	{
		using (Session s = new Session()) {
			// Before any puzzle is open there is no number field, and Do returns that message
			// instead of failing.
			Assert.Contains("No number field on screen", s.Do("number 1 - 2"));
			s.PlayFirstPuzzle();
			Assert.Contains("TutorialText0", s.Screen());

			// Unlocking 2x2 pack index 1 makes "2 - 3" (pack 2, puzzle 3, both counted from one) a
			// valid target.
			new Record().Unlock(GameType._2x2, 1);
			s.Do("number 2 - 3", "wait 2", "press 360 600", "release", "wait 3");

			string screen = s.Screen();
			Assert.Contains("PackNumber: \"2 - 3\"", screen);
			Assert.DoesNotContain("TutorialText0", screen);
			Assert.Equal("3,7,5,9", s.Tiles());
		}
	}

	[Fact]
	public void NumbersThatNameNoPuzzleOfTheCurrentTypeDoNothing()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			Board board = s.Board;
			// 2x2 has three packs (3x3 has five), pack 2 still locked; a pack has five puzzles.
			foreach (string text in new string[] { "", "abc", "1", "1 - x", "1 - 2 - 3", "-1 - 2", "0 - 1", "1 - 0", "1 - 6", "4 - 1", "2 - 1" }) {
				s.Manager.NewGameFromInput(text);
			}
			s.Do("wait 2");
			// The same Board instance and zero indices show that none of the inputs started a new
			// game.
			Assert.Same(board, s.Board);
			Assert.Equal(Board.State.Game, board.GetcurrentState());
			Assert.Equal(0, s.Manager.GetCurrentGameTypeIndex());
			Assert.Equal(0, s.Manager.GetCurrentPuzzleIndex());
		}
	}

	[Fact]
	public void PressDarkensTheButtonAndDragOffAndReleaseRestoreIt()
	{
		using (Session s = new Session()) {
			// ButtonEffect: MusicOn at (-250, -330) darkens and hides its shadow while held.
			UISprite music = GameObject.Find("MusicOn").GetComponent<UISprite>();
			GameObject musicShadow = music.transform.GetChild(0).gameObject;
			s.Do("press 110 310");
			Assert.Equal(0.8f, music.color.r, 3);
			Assert.Equal(1f, music.alpha);
			Assert.False(musicShadow.activeSelf);
			// Dragging to (360, 1200) leaves the button, which restores its colour and shadow
			// while the press is still held.
			s.Do("move 360 1200");
			Assert.Equal(1f, music.color.r, 3);
			Assert.True(musicShadow.activeSelf);
			s.Do("move 110 310");
			Assert.Equal(0.8f, music.color.r, 3);
			Assert.False(musicShadow.activeSelf);
			s.Do("release");
			Assert.Equal(1f, music.color.r, 3);
			Assert.True(musicShadow.activeSelf);

			// ButtonEffect2: Play at (0, 0) raises its shadow over it; it darkens only when dragged back.
			UISprite play = GameObject.Find("Play").GetComponent<UISprite>();
			UISprite playShadow = play.transform.GetChild(0).GetComponent<UISprite>();
			// The press at (360, 640) is the UI origin, where Play sits. Its shadow depth rises
			// from 9 to 11.
			s.Do("press 360 640");
			Assert.Equal(11, playShadow.depth);
			Assert.Equal(1f, play.color.r, 3);
			s.Do("move 360 1200");
			Assert.Equal(9, playShadow.depth);
			s.Do("move 360 650");
			Assert.Equal(11, playShadow.depth);
			Assert.Equal(0.8f, play.color.r, 3);
			// Releasing off the button triggers nothing, so the start screen stays up.
			s.Do("move 360 1200", "release");
			Assert.Equal(9, playShadow.depth);
			Assert.Equal(1f, play.color.r, 3);
			Assert.Contains("[StartScene]", s.Screen());
		}
	}

	[Fact]
	public void EachReleaseTurnsTheTitleTileHalfATurnInPlace()
	{
		using (Session s = new Session()) {
			Transform tile = GameObject.Find("TitleTile").transform;
			// The first release turns the tile 180 degrees. Waiting 2 seconds lets the turn
			// finish.
			s.Do("press 700 1270", "release", "wait 2");
			Assert.Equal(180f, tile.eulerAngles.z, 1);
			s.Do("release", "wait 1");
			Assert.True(tile.eulerAngles.z > 270f);
			// A release while it turns adds nothing.
			s.Do("release", "wait 2");
			// Adding 1 before the modulo and subtracting it after maps angles just under 360 to
			// small negative values. For example, 359.95 gives 360.95 % 360 - 1 = -0.05, so a full
			// turn counts as zero either way.
			Assert.Equal(0f, (tile.eulerAngles.z + 1f) % 360f - 1f, 1);
			Assert.Equal(250f, tile.position.y, 1);
			Assert.Equal(0f, tile.position.x, 1);
		}
	}

	[Fact]
	public void ViewportCameraFollowsItsMarkers()
	{
		using (Session s = new Session()) {
			Camera view = GameObject.Find("ViewportCamera").GetComponent<Camera>();
			// Markers at (-120, 370) and (120, 130): screen (240, 1010) and (480, 770).
			AssertRect(view, 240f / 720, 770f / 1280, 240f / 720, 240f / 1280);
			Assert.Equal(120f, view.orthographicSize, 2);

			GameObject.Find("ViewportTopLeft").transform.localPosition = new Vector3(-240, 440, 0);
			s.Do("wait 0.1");
			// Moving the top-left marker to UI (-240, 440) puts it at screen (120, 1080). The
			// width becomes 480 - 120 = 360, the height 1080 - 770 = 310, and the size 310 / 2 =
			// 155.
			AssertRect(view, 120f / 720, 770f / 1280, 360f / 720, 310f / 1280);
			Assert.Equal(155f, view.orthographicSize, 2);
		}
	}

	/// <summary>
	/// Compares each rect field to four decimal places.
	/// </summary>
	static void AssertRect(Camera c, float x, float y, float w, float h)
	{
		Assert.Equal(x, c.rect.x, 4);
		Assert.Equal(y, c.rect.y, 4);
		Assert.Equal(w, c.rect.width, 4);
		Assert.Equal(h, c.rect.height, 4);
	}
}
