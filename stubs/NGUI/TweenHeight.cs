// Stand-in for NGUI's TweenHeight, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>Tweens the height of the widget on the same object, in whole pixels.</summary>
public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.height = (int)System.Math.Round(from + (to - from) * f);
        }
    }
}
