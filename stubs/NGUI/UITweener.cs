// Stand-in for NGUI's UITweener, written for this project: not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens: while enabled, each frame moves the factor on by the frame time over the
/// duration and sets the value between from and to (linear). At the end it sets the final value,
/// switches itself off and runs onFinished. A zero duration ends on the first frame.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField] protected float mFactor;

    /// <summary>Back to the start: factor 0, and the value set to from.</summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f);
    }

    /// <summary>Plays on towards to from where the tween stands.</summary>
    public void PlayForward()
    {
        enabled = true;
    }

    protected void Update()
    {
        mFactor = duration > 0f ? mFactor + RealTime.deltaTime / duration : 1f;
        if (mFactor < 1f)
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Sets the tweened value at factor f (0 is from, 1 is to).</summary>
    protected abstract void OnUpdate(float f);
}
