/// <summary>
/// Shortcuts to the one ads manager and the one social API.
/// </summary>
public static class Singleton
{
	public static UnityAdsManager GetUnityAdsManager ()
	{
		return ISingleton<UnityAdsManager>.Instance;
	}

	public static SocialAPI GetSocialAPI ()
	{
		return SocialAPI.GetInstance ();
	}
}
