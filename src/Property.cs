/*
 * Holds tunable timings, start positions and animation curves in one component that other code
 * reads, for example through GameManager.Instance.property. The three Get methods evaluate the
 * tile-rotation and board-appear curves at a given point.
 */
using UnityEngine;

public class Property : MonoBehaviour
{
	/// <summary>
	/// Curves are sampled at a point on their time axis, here through the Get methods and in
	/// ResultChar for the two result curves.
	/// </summary>
	public AnimationCurve tileRotationCurve;
	public AnimationCurve boardAppearCurve;
	public AnimationCurve boardAppearScaleCurve;
	public float tileRotationTime = 0.5f;
	public float startBoardXPos = 500f;
	public float startBoardYPos = 200f;
	public float boardAppearTime = 3.0f;
	public float boardAppearTimeForReset = 0.5f;
	/// <summary>
	/// This has no default in code, so its value comes only from serialized data. MainColor divides
	/// by it, and the display classes use it as a tween duration.
	/// </summary>
	public float waitTimeForBoardChange;
	public float shadowStrength;
	public float shadowBrightness = 1.0f;
	public float answerShowTime = 2f;
	public float popupBackgroundTime = 0.2f;
	public float popupBackgroundTimeForGreat = 0.2f;
	public float popupPlayButtonTime = 0.2f;
	public AnimationCurve resultCharScaleAnimation;
	public AnimationCurve resultCharPositionAnimation;
	public float resultCharAnimationTime = 2.0f;
	public float resultCharShownInterval = 0.1f;
	public float resultBottomTime = 0.2f;
	public float resultCrownGlowTime = 1.0f;
	public float levelClearSpriteInterval = 0.1f;
	public float levelClearDisappearTime = 0.2f;
	public float popupEndWaitTime = 0.5f;

	public float levelSelectFadeInTime = 2.0f;
	public float hintSelectInterval = 1.0f;
	public float bgmResumeTime = 0.5f;
	public float bgmMinVolumeWhenEndGame = 0.2f;

	public float GetRotateCurve (float f)
	{
		return tileRotationCurve.Evaluate (f);
	}

	public float GetBoardAppearCurve (float f)
	{
		return boardAppearCurve.Evaluate (f);
	}

	public float GetBoardAppearScaleCurve (float f)
	{
		return boardAppearScaleCurve.Evaluate (f);
	}
}
