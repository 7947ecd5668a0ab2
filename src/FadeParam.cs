using UnityEngine;

/// <summary>
/// The message that Game sends to a selection sprite's TileShadow.Fade: which fade to play, and the
/// object holding the Game that the outer shadow reports back to.
/// </summary>
public class FadeParam
{
	public TileShadow.State fadeState;
	public GameObject sender;
}
