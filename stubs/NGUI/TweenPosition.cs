// Stand-in for NGUI's TweenPosition, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>Tweens the object's localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = from * (1f - f) + to * f;
    }
}
