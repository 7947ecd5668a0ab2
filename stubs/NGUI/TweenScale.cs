// Stand-in for NGUI's TweenScale, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>Tweens the object's localScale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = from * (1f - f) + to * f;
    }
}
