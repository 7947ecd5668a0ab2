// Stand-in for NGUI's TweenAlpha, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>Tweens the alpha of the widget on the same object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = from + (to - from) * f;
        }
    }
}
