/*
 * Plays the first 2x2 puzzle through a scripted Session and checks the tile change, the result
 * popup and the saved clear.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstPuzzlePlaysToItsClearAndTheClearIsSaved()
	{
		using (Session s = new Session()) {
			Assert.Contains("[StartScene]", s.Screen());
			s.PlayFirstPuzzle();
			Assert.Equal("1,0,0,1", s.Tiles());

			s.Do("press 180 911", "release");
			s.Turn(180, 911);
			s.Do("wait 2");

			// The one turn changed the first tile from 1 to 0.
			Assert.Equal("0,0,0,1", s.Tiles());
			string screen = s.Screen();
			Assert.Contains("[GamePopup]", screen);
			Assert.Contains("sprite result_c", screen);
			Assert.True(new Record().IsClear(GameType._2x2, 0, 0));
		}
	}
}
