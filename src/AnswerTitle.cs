/*
 * Shows the pack number and the difficulty sprite in the pack's colour each time the title is
 * enabled.
 */
using UnityEngine;

public class AnswerTitle : MonoBehaviour {
	public UILabel packIndex;
	public UISprite separator;
	public UISprite difficulty;

	[HideInInspector]
	public Color color;

	[HideInInspector]
	public int gameTypeIndex = 0;

	void OnEnable()
	{
		// The index is zero-based, so index 0 is shown as "1".
		var id = gameTypeIndex + 1;
		packIndex.text = id.ToString();
		packIndex.color = color;
		difficulty.color = color;
		separator.color = color;

		// The sprite follows the game manager's current type, not a field here, and any other type
		// keeps the previous sprite.
		GameType type = ISingleton<GameManager>.Instance.GetCurrentGameType();

		switch(type)
		{
		case GameType._2x2:
			difficulty.spriteName = "pack number_2x2";
			break;
		case GameType._3x3:
			difficulty.spriteName = "pack number_3x3";
			break;
		case GameType._3x4:
			difficulty.spriteName = "pack number_3x4";
			break;
		case GameType._4x4:
			difficulty.spriteName = "pack number_4x4";
			break;
		case GameType._4x5:
			difficulty.spriteName = "pack number_4x5";
			break;
		case GameType._5x5:
			difficulty.spriteName = "pack number_5x5";
			break;
		}
	}
}
