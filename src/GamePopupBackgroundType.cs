/// <summary>
/// Picks the tween time of a result popup background piece: Normal uses popupBackgroundTime, Great
/// popupBackgroundTimeForGreat.
/// </summary>
public enum GamePopupBackgroundType
{
	Normal,
	Great,
}
