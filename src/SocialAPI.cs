using UnityEngine;

/// <summary>
/// Signs the local player in through Unity's Social and reports the score and achievements. Until
/// the sign-in has succeeded nothing is reported.
/// </summary>
public class SocialAPI : ISingletonWithoutMono<SocialAPI>
{
	/// <summary>
	/// Placeholder, like the achievement ids in GameManager: the store's own id goes here.
	/// </summary>
	public const string LEADERBOARD_ID = "LEADERBOARD_ID";

	private bool signedIn = false;
	private bool signingIn = false;

	public void Init ()
	{
		// Init runs on every start of GameManager; one sign-in is enough.
		if (signedIn || signingIn)
			return;
		signingIn = true;
		Social.localUser.Authenticate (OnAuthenticate);
	}

	private void OnAuthenticate (bool success)
	{
		signingIn = false;
		signedIn = success;
		if (success == false) {
			Debug.Log ("Social: sign-in failed");
		}
	}

	private static bool IsSignedIn ()
	{
		return GetInstance ().signedIn;
	}

	public static void SendBoardScore (int score)
	{
		if (IsSignedIn () == false)
			return;
		Social.ReportScore (score, LEADERBOARD_ID, OnReported);
	}

	/// <summary>
	/// Progress 100 marks the achievement complete.
	/// </summary>
	public static void SendAchiveComplete (string id)
	{
		if (IsSignedIn () == false)
			return;
		Social.ReportProgress (id, 100.0, OnReported);
	}

	private static void OnReported (bool success)
	{
		if (success == false) {
			Debug.Log ("Social: report failed");
		}
	}
}
