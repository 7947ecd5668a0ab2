/*
 * Drives the game headlessly through scripted Session steps and checks its outside services: the
 * review prompt, the ad timer, the remove-ads purchase and restore, the sound switches, score and
 * achievement reports, saved progress and table loading. Helpers seed progress through Record and
 * reach into private fields of SoundManager and AdsChecker by reflection. A restart is a second
 * Session reading a copy of the first one's saved file. Checks read either printed text (Output,
 * or what Do returns) or the Screen dump. Process-wide state such as IAB handlers, the test sale
 * flag and an environment variable is undone in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

// Review, ads, remove-ads purchase, sound, leaderboard and saved progress, and their rules.
public class ServicesTests
{
	// From the start screen to 3x3 pack 2 puzzle 4, the pack opened through Record (pack 1's answer
	// board and guide dismissed).
	static void ToPack2Puzzle4(Session s)
	{
		// Unlock index 1 is pack 2, matching the "number 2 - 4" step below.
		new Record().Unlock(GameType._3x3, 1);
		// The press, release and wait 3 run is the same step as DismissAnswer. The trailing wait 1
		// gives the opened puzzle a second of frames before callers read the screen.
		s.Do("click Levels", "click Type3x3", "click Pack 1", "wait 1", "press 360 600", "release", "wait 3", "click GuideClose", "number 2 - 4", "wait 1");
	}
	/// <summary>
	/// A tap at 360,600 and three seconds of frames, used to get past the answer board after a
	/// prompt closes.
	/// </summary>
	static readonly string[] DismissAnswer = { "press 360 600", "release", "wait 3" };

	static AudioSource Bgm()
	{
		// GetField returns null if the private field is missing, and GetValue then throws, so a
		// renamed field fails every test that calls this.
		return (AudioSource)typeof(SoundManager).GetField("bgmSource", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ISingleton<SoundManager>.Instance);
	}

	// Sets the ad timer's play time (running 600 s of frames takes too long for a test).
	static void SetPlayTime(float seconds)
	{
		// Writes the private currTime of the singleton directly: 599.5 leaves half a second to the
		// 600 s mark, and 600 puts the timer right on it.
		typeof(AdsChecker).GetField("currTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ISingleton<AdsChecker>.Instance, seconds);
	}

	// A start that reads the file the last one saved.
	static Session Restart(Session s)
	{
		// The copy gets a new name, so the first session's file is left as it is. File.Copy throws
		// if the target exists, so each session can be restarted only once.
		File.Copy(s.prefsPath, s.prefsPath + ".again.txt");
		return new Session(s.prefsPath + ".again.txt");
	}

	// Clears every puzzle of the type's first packs but the first `except` ones.
	static void ClearPacks(GameType type, int packs, int except = 0)
	{
		Record record = new Record();
		// i counts puzzles, five per pack. ClearPacks(_2x2, 3, 1) runs i from 1 to 14, clearing
		// pack 0 puzzles 1 to 4 and packs 1 and 2. That leaves puzzle 0 for PlayFirstPuzzle.
		for (int i = except; i < packs * 5; i++) {
			record.Clear(type, i / 5, i % 5);
		}
	}

	static string Printed(Session s, Action action)
	{
		// Only text written during action is returned, because Output is sliced from its length
		// beforehand.
		int start = s.Output.Length;
		action();
		return s.Output.Substring(start);
	}

	[Fact]
	public void ReviewPromptOpensAtPack2Puzzle4AndKeepsTheAnswer()
	{
		using (Session s = new Session()) {
			ToPack2Puzzle4(s);
			Assert.Contains("[Review]", s.Screen());
			Assert.Contains("OpenURL: market://details?id=", s.Do("click RateNow"));
			Assert.True(s.Manager.GetReviewOK());
			Assert.DoesNotContain("[Review]", s.Screen());
		}
		using (Session s = new Session()) {
			ToPack2Puzzle4(s);
			// Later records the first cancel. Opening pack 5 puzzle 4 brings the prompt back,
			// where back records the second one.
			s.Do("click Later");
			Assert.True(s.Manager.GetReviewCancel());
			s.Do(DismissAnswer);
			// Index 4 is pack 5, the pack behind "number 5 - 4".
			new Record().Unlock(GameType._3x3, 4);
			s.Do("number 5 - 4", "wait 1");
			Assert.Contains("[Review]", s.Screen());
			s.Do("back");
			Assert.True(s.Manager.GetReviewCancel2());
			s.Do(DismissAnswer);
			s.Do("number 2 - 4", "wait 1");
			Assert.Contains("PackNumber: \"2 - 4\"", s.Screen());
			// After both cancels, pack 2 puzzle 4 opens without the prompt.
			Assert.DoesNotContain("[Review]", s.Screen());
		}
	}

	[Fact]
	public void AfterTenMinutesTheNextNewPuzzleShowsAnAdFirst()
	{
		using (Session s = new Session()) {
			s.PlayFirstPuzzle();
			SetPlayTime(599.5f);
			// Resetting and reopening the current puzzle near the 600 s mark shows no ad.
			Assert.DoesNotContain("Ad: showing", s.Do("wait 1", "click Reset", "wait 1", "click GuideClose", "wait 1"));

			// Clicking and running a single frame, rather than Do with a wait, lets the state be
			// checked while the ad is still up.
			UICamera.Click(GameObject.Find("Next"));
			PlayerLoop.Frame();
			Assert.Contains("Ad: showing", s.Output);
			Assert.Contains("[UILoading]", s.Screen());
			Assert.False(Bgm().isPlaying);

			// The ad ends within 1.5 s. The loading screen then goes, the music resumes and the
			// next puzzle, 1 - 2, is open.
			Assert.Contains(" Ads End ", s.Do("wait 1.5"));
			Assert.DoesNotContain("[UILoading]", s.Screen());
			Assert.True(Bgm().isPlaying);
			Assert.Contains("PackNumber: \"1 - 2\"", s.Screen());
		}
	}

	[Fact]
	public void RemoveAdsFailsUnpaidRestoreFindsNothingAndATestSaleRemovesAds()
	{
		List<string> failed = new List<string>();
		List<string> restored = new List<string>();
		Action<string> onFailed = failed.Add;
		Action<string> onRestored = restored.Add;
		// These events are static, so the handlers are removed in finally to keep them out of
		// other tests.
		IABEventListener.RestoreFailed += onFailed;
		IABEventListener.RestoreFinished += onRestored;
		try {
			using (Session s = new Session()) {
				Assert.Contains("purchase no_ads failed: unpaid", s.Do("click RemoveAds"));
				Assert.False(s.Manager.GetRemoveAds());
				// Emptied so that only the Restore's failures are compared.
				failed.Clear();
				s.Do("click Restore");
				Assert.Equal(new[] { "nothing owned" }, failed);
				Assert.False(s.Manager.GetRemoveAds());

				// The sale flag is global, so finally turns it off again.
				GoogleIAB.SellForTest(true);
				Assert.Contains("purchase no_ads succeeded", s.Do("click RemoveAds"));
				Assert.True(s.Manager.GetRemoveAds());
				s.Do("click Restore");
				Assert.Equal(new[] { "no_ads" }, restored);
			}
		} finally {
			GoogleIAB.SellForTest(false);
			IABEventListener.RestoreFailed -= onFailed;
			IABEventListener.RestoreFinished -= onRestored;
		}
	}

	[Fact]
	public void MusicAndSoundSwitchesHoldAfterARestartAndTheMusicDucksUnderTheResult()
	{
		using (Session s = new Session()) {
			s.Do("click MusicOff", "click SoundOff");
			Assert.False(Bgm().isPlaying);
			// With both switches off, navigating prints no Sound lines and the music stays
			// stopped.
			Assert.DoesNotContain("Sound:", s.Do("click Levels", "back"));
			using (Session again = Restart(s)) {
				Assert.DoesNotContain("Sound:", again.Output);
				Assert.Contains("Sound: bgm", again.Do("click MusicOn"));
				Assert.Contains("Sound: button", again.Do("click SoundOn", "click Levels", "back"));

				again.PlayFirstPuzzle();
				// Pressing, releasing and turning at 180,911 clears the first puzzle, as in
				// StartTests.
				again.Do("press 180 911", "release");
				again.Turn(180, 911);
				again.Do("wait 2");
				Assert.Contains("[GamePopup]", again.Screen());
				// The music drops to 0.2 while the result popup shows, and is back at 1 five
				// seconds later.
				Assert.Equal(0.2f, Bgm().volume);
				again.Do("wait 5");
				Assert.Equal(1f, Bgm().volume);
				Assert.True(Bgm().isPlaying);
			}
		}
	}

	[Fact]
	public void EachClearReportsTheScoreAndTheAchievementsThatHold()
	{
		using (Session s = new Session()) {
			// Together with the first puzzle, these make 15 + 15 = 30 clears, which is the score
			// sent.
			ClearPacks(GameType._2x2, 3, 1);
			ClearPacks(GameType._3x3, 3);
			s.PlayFirstPuzzle();
			s.Do("press 180 911", "release");
			s.Turn(180, 911);
			string said = s.Output;
			Assert.Contains("Social: score 30 to LEADERBOARD_ID", said);
			Assert.Contains("Social: achievement ACHIEVEMENT_ID_LEVEL_CLEAR_1 100", said);
			Assert.Contains("Social: achievement ACHIEVEMENT_ID_STAR_COLLECTING_1 100", said);
			Assert.DoesNotContain("ACHIEVEMENT_ID_LEVEL_CLEAR_2", said);
		}
	}

	[Fact]
	public void ProgressSettingsHintsAndReviewAnswersHoldAfterARestart()
	{
		using (Session s = new Session()) {
			ClearPacks(GameType._2x2, 1, 1);
			s.PlayFirstPuzzle();
			// A hint is used here and music and sound are switched off, then pack 2 puzzle 4 gets
			// a Later. All of it is checked after the restart.
			s.Do("click Hint", "click UseHint", "click Yes", "wait 5", "click PopupClose", "wait 1", "click Home", "click MusicOff", "click SoundOff");
			ToPack2Puzzle4(s);
			s.Do("click Later");
			using (Session again = Restart(s)) {
				Assert.True(new Record().IsClear(GameType._2x2, 0, 0));
				Assert.True(new Record().IsUnock(GameType._2x2, 1));
				// Play resumes at the last puzzle, and the saved Later keeps the prompt away.
				again.Do("click Play", "wait 2");
				Assert.Contains("PackNumber: \"2 - 4\"", again.Screen());
				Assert.DoesNotContain("[Review]", again.Screen());
				again.Do("click Hint");
				Assert.Contains("HintCount: \"1\"", again.Screen());
				Assert.DoesNotContain("Sound:", again.Output);
			}
		}
	}

	[Fact]
	public void AdTimerPassesTenMinutesOnlyWhileCheckingAndAnAdResetsIt()
	{
		using (Session s = new Session()) {
			AdsChecker ads = ISingleton<AdsChecker>.Instance;
			SetPlayTime(600f);
			PlayerLoop.Run(1);
			Assert.False(ads.IsShowAds());
			ads.StartCheck();
			PlayerLoop.Frame();
			Assert.True(ads.IsShowAds());

			s.Manager.SetRemoveAds();
			Assert.False(ads.IsShowAds());
			// Clears the saved flag again, so the following NewGame runs without remove-ads.
			PlayerPrefs.SetInt(Record.playerPrefsRemoveAds, 0);

			// Offline: no ad, but the timer restarts and the puzzle starts.
			Environment.SetEnvironmentVariable("INTERNET_OFFLINE", "1");
			try {
				string said = Printed(s, () => s.Manager.NewGame(GameType._2x2, 0, 0));
				Assert.Contains("Show Ads", said);
				Assert.DoesNotContain("Ad: showing", said);
			} finally {
				// The variable is process-wide, so it is always removed again.
				Environment.SetEnvironmentVariable("INTERNET_OFFLINE", null);
			}
			Assert.False(ads.IsShowAds());
			Assert.True(s.Manager.IsPlayingGame());
		}
	}

	[Fact]
	public void AchievementsCountClearsStarsAndCrownsOverTheirTypes()
	{
		using (Session s = new Session()) {
			ClearPacks(GameType._2x2, 3, 1);
			ClearPacks(GameType._3x3, 3);
			// These are 29 clears, one short of the 30 that earn level-clear 1 in the score test,
			// so nothing is sent.
			string said = Printed(s, s.Manager.SendAchievement);
			Assert.DoesNotContain("Social: achievement", said);

			// These add 2x2 pack 0 puzzle 0 and 3x3 packs 3 and 4, making 15 + 25 = 40 clears, the
			// score checked below.
			ClearPacks(GameType._2x2, 1);
			ClearPacks(GameType._3x3, 5);
			said = Printed(s, s.Manager.SendAchievement);
			Assert.Contains("ACHIEVEMENT_ID_LEVEL_CLEAR_1 ", said);
			Assert.Contains("ACHIEVEMENT_ID_LEVEL_CLEAR_2 ", said);
			Assert.Contains("ACHIEVEMENT_ID_STAR_COLLECTING_1 ", said);
			// 40 green stars and 8 green crowns: short of 70 and 10.
			Assert.DoesNotContain("ACHIEVEMENT_ID_STAR_COLLECTING_2", said);
			Assert.DoesNotContain("ACHIEVEMENT_ID_GREEN_CROWN", said);
			Assert.DoesNotContain("ACHIEVEMENT_ID_LEVEL_CLEAR_3", said);
			Assert.Equal(40, s.Manager.GetScore());
		}
	}

	[Fact]
	public void ColorArrayIsPaddedToFour()
	{
		Color a = Color.red, b = Color.green, c = Color.blue, d = Color.white;
		using (Session s = new Session()) {
			Func<Color[], Color[]> pad = colors => s.Manager.GetColorArray(new ColorSet { lstColor = new List<Color>(colors) });
			Assert.Equal(new[] { a, a, a, a }, pad(new[] { a }));
			Assert.Equal(new[] { a, b, b, b }, pad(new[] { a, b }));
			// One colour fills all four slots and two repeat the last, but three wrap back to the
			// first.
			Assert.Equal(new[] { a, b, c, a }, pad(new[] { a, b, c }));
			Assert.Equal(new[] { a, b, c, d }, pad(new[] { a, b, c, d }));
		}
	}

	[Fact]
	public void TablesLoadGoodRowsAndStopAtABadOne()
	{
		using (Session s = new Session()) {
			// The replacement tables are registered before a fresh Program starts, so its Start
			// reads these rows instead of the usual ones.
			PlayerLoop.Reset();
			Resources.Register("Tables/color table", new TextAsset(
				"\"41,128,185\",,236,240,241,r\n231,76,60,241,196,15,250,250,245,g\nx,1,2,b\n1,2,3,4,5,6,a\n"));
			Resources.Register("Tables/pack table", new TextAsset(
				"00000001,1,01000001,00010101,00000100,01010001,01000100,0111,1,0211,1,0321,2,0122,3,0311,1,0\n" +
				"050006030801020203,2,050009030801020203,050006020501030903,040406060501000505,050106060500020203,050106010309020503,0311,1,0422,3,0821,2,0421,2,0431,2,3\n" +
				"0000001,1,0,0,0,0,0,0111,1,0111,1,0111,1,0111,1,0111,1,0\n" +
				"00000001,1,01000001,00010101,00000100,01010001,01000100,0111,1,0211,1,0321,2,0122,3,0311,1,0\n"));
			s.program = new Program();
			s.program.Start();

			GameManager gm = s.Manager;
			Assert.Contains("color table load error", s.Output);
			Assert.Contains("pack table load error", s.Output);
			Assert.Equal(2, gm.lstColorSet.Count);
			// The quoted field gives one colour and the empty field is skipped. The row's last
			// field, r, gave line index 0, and g gave 1. The x row fails, so the valid row after
			// it is never read.
			Assert.Equal(new[] { new Color(41 / 255f, 128 / 255f, 185 / 255f), new Color(236 / 255f, 240 / 255f, 241 / 255f) }, gm.lstColorSet[0].lstColor);
			Assert.Equal(0, gm.lstColorSet[0].lineColorIndex);
			Assert.Equal(3, gm.lstColorSet[1].lstColor.Count);
			Assert.Equal(1, gm.lstColorSet[1].lineColorIndex);

			// The third pack row fails to load, so the fourth, a copy of the first, is never read.
			Assert.Equal(2, gm.lstPackSet.Count);
			PackSet first = gm.lstPackSet[0], second = gm.lstPackSet[1];
			Assert.Equal(new[] { GameType._2x2, GameType._3x3 }, new[] { first.gameType, second.gameType });
			// The second fields, 1 and 2, came out as colour indexes 0 and 1.
			Assert.Equal(new[] { 0, 1 }, new[] { first.colorIndex, second.colorIndex });
			// A 0/1 key takes its answer picture from its colour count (2 gives 0); keys up to 9 give 3.
			Assert.Equal(new[] { 0, 3 }, new[] { first.answerType, second.answerType });
			// The first field "00000001" is read in two-digit groups.
			Assert.Equal(new[] { 0, 0, 0, 1 }, first.lstKey);
		}
	}
}
