/*
 * Keeps player progress and settings in PlayerPrefs under string keys built from a prefix plus
 * game-type and pack/puzzle indices. Each flag is stored as an int and read back as "greater than
 * zero". Clearing a puzzle also checks its pack. Once puzzles 0 to 4 are cleared, it unlocks the
 * next pack or the first pack of the next game type. godMode makes the progress checks report true
 * and skips the progress writes, while the sound, ads, hint and prompt settings ignore it.
 */
using UnityEngine;

public class Record
{
	public bool godMode;
	public bool removeAds;

	/// <summary>
	/// This is the ceiling AddHintConunt applies to the stored hint count.
	/// </summary>
	private const int maxHint = 10;
	public static string playerPrefsPrefix = "TikadakPuzzleClear";
	public static string playerPrefsRecentPrefix = "TikadakRecent";
	public static string playerPrefsUnlock = "TikadakUnlock";
	public static string playerPrefsShown = "TikadakShown";
	public static string playerPrefsLastPuzzle = "TikadakLastPuzzle";
	public static string playerPrefsBGM = "TikadakBGM";
	public static string playerPrefsSound = "TikadakSound";
	public static string playerPrefsRemoveAds = "TikadakRemoveAds";
	public static string playerPrefsHintCount = "TikadakHintCount";
	public static string REVIEW_OK = "review_ok";
	public static string REVIEW_CANCEL = "review_cancel";
	public static string REVIEW_CANCEL2 = "review_cancel2";
	/// <summary>
	/// GetHintCount returns this while no hint count has been saved.
	/// </summary>
	private int defaultHintCount = 2;

	public bool IsClear (GameType gameType, int packIndex, int puzzleIndex)
	{
		if (godMode)
			return true;
		// Missing keys read as 0, so a puzzle never recorded counts as not cleared.
		int v = PlayerPrefs.GetInt (GetPlayerPrefsName (gameType, packIndex, puzzleIndex), 0);
		return v > 0;
	}

	public void Clear (GameType gameType, int packIndex, int puzzleIndex)
	{
		if (godMode)
			return;
		// The flag is set before the count below, so this puzzle is included in the pack's total.
		PlayerPrefs.SetInt (GetPlayerPrefsName (gameType, packIndex, puzzleIndex), 1);

		int gameIndex = (int)gameType;
		// For the last pack of _5x5, no unlock is attempted.
		if (gameType == GameType._5x5 && GameManager.Instance.lstGameType [gameIndex].Count - 1 == packIndex) {
			return;
		}

		int ClearedCount = 0;
		// Only puzzle indices 0 to 4 are counted, so the next pack unlocks when those five are
		// cleared, whatever the pack's size.
		for (int i = 0; i < 5; ++i) {
			if (IsClear (gameType, packIndex, i) == true) {
				++ClearedCount;
			}
		}

		// Example: clearing puzzle 4 of pack 2, with puzzles 0 to 3 already cleared, gives 5, and
		// pack 3 of the same type unlocks. If pack 2 is the type's last, pack 0 of the next type
		// unlocks instead, unless the type index reaches 6.
		if (ClearedCount > 4) {
			int maxLevel = 6;
			int newPackIndex = packIndex;
			++newPackIndex;
			if (newPackIndex >= GameManager.Instance.lstGameType [gameIndex].Count) {
				++gameIndex;
				if (gameIndex >= maxLevel)
					return;
				Unlock ((GameType)gameIndex, 0);
			} else {
				Unlock ((GameType)gameIndex, newPackIndex);
			}
		}
	}

	private string GetPlayerPrefsName (GameType gameType, int packIndex, int puzzleIndex)
	{
		int gameIndex = (int)gameType;
		// Example: type index 1, pack 2, puzzle 3 gives the prefix followed by "1-2-3".
		return playerPrefsPrefix + gameIndex + "-" + packIndex + "-" + puzzleIndex;
	}

	private string GetRecentGameTypeName ()
	{
		return playerPrefsRecentPrefix + "GameType";
	}

	private string GetRecentGameTypeIndexName ()
	{
		return playerPrefsRecentPrefix + "GameTypeIndex";
	}

	private string GetRecentPuzzleIndexName ()
	{
		return playerPrefsRecentPrefix + "PuzzleIndex";
	}

	public void ResetRecord (GameType gameType, int gameTypeIndex, int puzzleIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetPlayerPrefsName (gameType, gameTypeIndex, puzzleIndex), 0);
	}

	public void GetRecentGame (out GameType gameType, out int gameTypeIndex, out int puzzleIndex)
	{
		// With nothing saved, each value reads 0, giving game type 0, pack 0, puzzle 0.
		int temp = PlayerPrefs.GetInt (GetRecentGameTypeName (), 0);
		gameType = (GameType)temp;
		gameTypeIndex = PlayerPrefs.GetInt (GetRecentGameTypeIndexName (), 0);
		puzzleIndex = PlayerPrefs.GetInt (GetRecentPuzzleIndexName (), 0);
	}

	public void SetRecentGame (GameType gameType, int gameTypeIndex, int puzzleIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetRecentGameTypeName (), (int)gameType);
		PlayerPrefs.SetInt (GetRecentGameTypeIndexName (), gameTypeIndex);
		PlayerPrefs.SetInt (GetRecentPuzzleIndexName (), puzzleIndex);
	}

	private string GetUnlockName (GameType gameType, int gameTypeIndex)
	{
		int gameIndex = (int)gameType;
		return playerPrefsUnlock + gameIndex + "-" + gameTypeIndex;
	}

	public bool IsUnock (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return true;
		// The first 2x2 pack, where the game begins, and the first 3x3 pack are always unlocked,
		// with no key needed.
		if ((gameType == GameType._2x2 || gameType == GameType._3x3) && gameTypeIndex == 0)
			return true;
		int v = PlayerPrefs.GetInt (GetUnlockName (gameType, gameTypeIndex), 0);
		return v > 0;
	}

	public void Unlock (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetUnlockName (gameType, gameTypeIndex), 1);
	}

	public void ResetUnlock (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetUnlockName (gameType, gameTypeIndex), 0);
	}

	private string GetShownName (GameType gameType, int gameTypeIndex)
	{
		int gameIndex = (int)gameType;
		return playerPrefsShown + gameIndex + "-" + gameTypeIndex;
	}

	public bool IsShown (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return true;
		int v = PlayerPrefs.GetInt (GetShownName (gameType, gameTypeIndex), 0);
		return v > 0;
	}

	public void Shown (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetShownName (gameType, gameTypeIndex), 1);
	}

	public void ResetShown (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetShownName (gameType, gameTypeIndex), 0);
	}

	private string GetLastPuzzleName (GameType gameType, int gameTypeIndex)
	{
		int gameIndex = (int)gameType;
		return playerPrefsLastPuzzle + gameIndex + "-" + gameTypeIndex;
	}

	public bool IsLastPuzzle (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return true;
		int v = PlayerPrefs.GetInt (GetLastPuzzleName (gameType, gameTypeIndex), 0);
		return v > 0;
	}

	public void LastPuzzle (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetLastPuzzleName (gameType, gameTypeIndex), 1);
	}

	public void ResetLastPuzzle (GameType gameType, int gameTypeIndex)
	{
		if (godMode)
			return;
		PlayerPrefs.SetInt (GetLastPuzzleName (gameType, gameTypeIndex), 0);
	}

	public bool IsBGMOn ()
	{
		// This defaults to 1, so music and sound count as on until turned off.
		int v = PlayerPrefs.GetInt (playerPrefsBGM, 1);
		return v > 0;
	}

	public bool IsSoundOn ()
	{
		int v = PlayerPrefs.GetInt (playerPrefsSound, 1);
		return v > 0;
	}

	public void BGMOn (bool on)
	{
		int v = on ? 1 : 0;
		PlayerPrefs.SetInt (playerPrefsBGM, v);

		// This saves the choice and also starts or pauses the music at once, whereas SoundOn only
		// saves.
		if (on) {
			SoundManager.Instance.PlayBGM ();
		} else {
			SoundManager.Instance.PauseBGM ();
		}
	}

	public void SoundOn (bool on)
	{
		int v = on ? 1 : 0;
		PlayerPrefs.SetInt (playerPrefsSound, v);
	}

	public bool GetRemoveAds ()
	{
		int v = PlayerPrefs.GetInt (playerPrefsRemoveAds, 0);
		return v > 0;
	}

	public void SetRemoveAds ()
	{
		// Nothing in this class sets this flag back to 0.
		PlayerPrefs.SetInt (playerPrefsRemoveAds, 1);
	}

	public int GetHintCount ()
	{
		return PlayerPrefs.GetInt (playerPrefsHintCount, defaultHintCount);
	}

	public void AddHintConunt (int count)
	{
		// Example: with 9 stored and 3 added, the sum of 12 is capped to 10.
		int sum = count + GetHintCount ();
		sum = Mathf.Min (maxHint, sum);
		PlayerPrefs.SetInt (playerPrefsHintCount, sum);
	}

	public bool GetReviewOK ()
	{
		// These three flags only go from 0 to 1, through the setters here.
		int v = PlayerPrefs.GetInt (REVIEW_OK, 0);
		return v > 0;
	}

	public void SetReviewOK ()
	{
		PlayerPrefs.SetInt (REVIEW_OK, 1);
	}

	public bool GetReviewCancel ()
	{
		int v = PlayerPrefs.GetInt (REVIEW_CANCEL, 0);
		return v > 0;
	}

	public void SetReviewCancel ()
	{
		PlayerPrefs.SetInt (REVIEW_CANCEL, 1);
	}

	public bool GetReviewCancel2 ()
	{
		int v = PlayerPrefs.GetInt (REVIEW_CANCEL2, 0);
		return v > 0;
	}

	public void SetReviewCancel2 ()
	{
		PlayerPrefs.SetInt (REVIEW_CANCEL2, 1);
	}
}
