// Stand-in for NGUI's TweenWidth, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>Tweens the width of the widget on the same object, in whole pixels.</summary>
public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.width = (int)System.Math.Round(from + (to - from) * f);
        }
    }
}
