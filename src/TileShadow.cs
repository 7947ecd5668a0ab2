/*
 * Fades a shadow sprite's alpha in, out, or in then out over fadeTime, scaled by maxAlpha. Fade
 * starts a mode and records the sender's Game. An outer shadow sets Game.isShadowFading while it
 * runs and clears it when done, and after a fade-out it also sends FadeOutFinished.
 */
using UnityEngine;

public class TileShadow : MonoBehaviour
{
	public bool isOuter;
	private float currTime;
	private UISprite sprite;
	private State fadeState;
	private Game game;
	[Range(0.1f, 5)]
	public float fadeTime = 0.5f;
	public float maxAlpha = 1.0f;

	public enum State
	{
		None,
		FadeIn,
		FadeOut,
		FadeInOut,
	}

	void Awake ()
	{
		fadeState = State.None;
	}

	void Start ()
	{
		sprite = gameObject.GetComponent<UISprite> ();
		sprite.alpha = 0;
	}

	void Update ()
	{
		if (fadeState != State.None && sprite != null) {
			float alpha;
			// currTime counts up when fading in and down when fading out, so a fade reverses from
			// wherever it stopped.
			float sign = fadeState == State.FadeOut ? -1 : 1;
			currTime += Time.deltaTime * sign;
			bool isInOut = (fadeState == State.FadeInOut);
			if (currTime < 0) {
				alpha = 0;
				currTime = 0;
				fadeState = State.None;
				if (game != null && isOuter) {
					game.isShadowFading = false;
					game.SendMessage ("FadeOutFinished");
				}
			} else if (currTime < fadeTime) {
				alpha = currTime / fadeTime;
			} else {
				alpha = 1;
				currTime = fadeTime;
				fadeState = State.None;
				if (game != null && isOuter) {
					game.isShadowFading = false;
				}
			}
			if (isInOut == true) {
				if (alpha == 1) {
					// Resets the clock so a later fade starts from zero rather than from fadeTime.
					currTime = 0;
				}
				// In-out turns progress into a rise and fall: at a quarter of fadeTime alpha is
				// 0.5, at half it is 1, and at the end it is back to 0.
				alpha = 1 - Mathf.Abs (alpha * 2 - 1);
			}
			sprite.alpha = alpha * maxAlpha;
		}
	}

	public void Fade (FadeParam param)
	{
		// If the shadow is already fully out, or fully in, with nothing running, asking for that
		// same end does nothing. No isShadowFading change and no FadeOutFinished message follow.
		if (fadeState == State.None && param.fadeState == State.FadeOut && currTime == 0) {
			return;
		}
		if (fadeState == State.None && param.fadeState == State.FadeIn && currTime == fadeTime) {
			return;
		}
		fadeState = param.fadeState;
		// param.sender must carry a Game component when isOuter is set, since its flag is written
		// straight away.
		game = param.sender.GetComponent<Game> ();
		if (isOuter == true) {
			game.isShadowFading = true;
		}
	}

	public void Init ()
	{
		currTime = 0;
		fadeState = State.None;
		if (sprite != null) {
			sprite.alpha = 0;
		}
	}
}
