/*
 * Holds four colors and sends them each frame as global shader colors, along with the two shadow
 * values from property. SetColor stores a new target, and on its first call it copies the colors
 * straight in. InterpolateColor then starts a blend that Update runs from the old target to the
 * new one over the board-change wait time. The class also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainColor : MonoBehaviour
{
	public Color[] channel;
	public bool init;
	private float currTime;

	[HideInInspector]
	public Color[] oldChannel;
	[HideInInspector]
	public Color[] desiredChannel;

	[HideInInspector]
	public GameManager gameManager;
	public Property property;
	private bool reset = true;

	void Awake ()
	{
		oldChannel = new Color[4];
		desiredChannel = new Color[4];
	}

	public Color GetColor (int index)
	{
		return channel [index];
	}

	public void SetColor (Color[] colors)
	{
		// On the first call all three arrays take the new colors, so there is nothing to blend
		// from.
		if (init == false) {
			for (int i = 0; i < 4; ++i) {
				desiredChannel [i] = channel [i] = oldChannel [i] = colors [i];
			}
			init = true;
		} else {
			// Later calls start the blend from the previous target, not from the channel currently
			// shown.
			for (int i = 0; i < 4; ++i) {
				oldChannel [i] = desiredChannel [i];
			}
		}
		for (int i = 0; i < 4; ++i) {
			desiredChannel [i] = colors [i];
		}
	}

	public void InterpolateColor ()
	{
		reset = false;
		// This leaves the arrays unchanged, so without a SetColor call first the same old and new
		// pair is blended again.
		currTime = 0;
	}

	void Update ()
	{
		if (!reset) {
			currTime += RealTime.deltaTime;
			// Example: with a 0.5 s wait and 0.2 s elapsed, t is 0.4, so each channel sits 40% of
			// the way to its target.
			float t = currTime / gameManager.property.waitTimeForBoardChange;
			// On the first frame past the wait time the targets are copied exactly, and blending
			// stops until the next InterpolateColor.
			if (currTime > gameManager.property.waitTimeForBoardChange) {
				t = 1;
				currTime = 0;
				reset = true;
				for (int i = 0; i < 4; ++i) {
					channel [i] = desiredChannel [i];
				}
			} else {
				for (int i = 0; i < channel.Length; ++i) {
					channel [i] = Color.Lerp (oldChannel [i], desiredChannel [i], t);
				}
			}
		}

		Shader.SetGlobalColor ("_r", channel [0]);
		Shader.SetGlobalColor ("_g", channel [1]);
		Shader.SetGlobalColor ("_b", channel [2]);
		Shader.SetGlobalColor ("_a", channel [3]);
		Shader.SetGlobalFloat ("_shadowStrength", property.shadowStrength);
		Shader.SetGlobalFloat ("_shadowBrightness", property.shadowBrightness);
	}
}
