/*
 * Animates one layer of the result popup's background and chains to the next layer. Awake sets
 * every present tween's duration from GameManager properties, using popupBackgroundTime or
 * popupBackgroundTimeForGreat by backgroundType, and records the width tween's target. OnEnable
 * replays the tweens from the start, with zero duration when the current puzzle was not cleared.
 * TweenEnd activates nextBackground, or, once SetReverse has shrunk the width back to zero, hides
 * the sprite and activates nextBackground2.
 */
using System.Collections;
using UnityEngine;

public class GamePopupBackground : MonoBehaviour
{
    public GameObject nextBackground;
    public GamePopupBackgroundType backgroundType;
    public GameObject nextBackground2;
    /// <summary>
    /// Set by the Reverse coroutine so the next TweenEnd takes the shrink branch; OnEnable clears
    /// it.
    /// </summary>
    private bool reverse;
    /// <summary>
    /// The width tween's authored target, read once in Awake. OnEnable and Reverse reuse it because
    /// Reverse overwrites the tween's 'to' with 0.
    /// </summary>
    private int startWidth;
    private UISprite sprite;

    private void Awake()
    {
        float tweenTime = backgroundType == GamePopupBackgroundType.Normal ? ISingleton<GameManager>.Instance.property.popupBackgroundTime : ISingleton<GameManager>.Instance.property.popupBackgroundTimeForGreat;

        TweenHeight th = GetComponent<TweenHeight>();
        if (th != null)
        {
            th.duration = tweenTime;
        }
        TweenWidth tw = GetComponent<TweenWidth>();
        if (tw != null)
        {
            tw.duration = tweenTime;
            startWidth = tw.to;
        }
        TweenScale ts = GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.duration = tweenTime;
        }
        TweenAlpha ta = GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.duration = tweenTime;
        }

        sprite = GetComponent<UISprite>();
    }

    /// <summary>
    /// Chain step for the end of a tween. After the grow it starts nextBackground; after the shrink
    /// it hides this sprite and starts nextBackground2 instead.
    /// </summary>
    public void TweenEnd()
    {
        if (reverse)
        {
            sprite.enabled = false;

            if (nextBackground2 != null)
            {
                nextBackground2.SetActive(true);
            }
        }
        else if (nextBackground != null)
        {
            nextBackground.SetActive(true);
        }
    }

    private void OnEnable()
    {
        float tweenTime = backgroundType == GamePopupBackgroundType.Normal ? ISingleton<GameManager>.Instance.property.popupBackgroundTime : ISingleton<GameManager>.Instance.property.popupBackgroundTimeForGreat;

        TweenHeight th = GetComponent<TweenHeight>();
        if (th != null)
        {
            th.ResetToBeginning();
            th.enabled = true;
            // A failed puzzle gets zero duration, so each tween lands on its end value at once
            // instead of animating.
            th.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? tweenTime : 0.0f;
        }
        TweenWidth tw = GetComponent<TweenWidth>();
        if (tw != null)
        {
            tw.ResetToBeginning();
            tw.enabled = true;
            tw.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? tweenTime : 0.0f;
            // Grows the width from 0 to startWidth; 'to' has to be restored here because Reverse
            // leaves it at 0.
            tw.from = 0;
            tw.to = startWidth;
        }
        TweenScale ts = GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.ResetToBeginning();
            ts.enabled = true;
            ts.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? tweenTime : 0.0f;
        }
        TweenAlpha ta = GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.ResetToBeginning();
            ta.enabled = true;
            ta.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? tweenTime : 0.0f;
        }
        sprite.enabled = true;
        // Cleared so that a TweenEnd from this grow activates nextBackground.
        reverse = false;
    }

    private void OnDisable()
    {
        gameObject.SetActive(false);

        // Turns the chained layers off along with this one, so disabling a layer also takes down
        // the layers it activated.
        if (nextBackground != null)
        {
            nextBackground.SetActive(false);
        }
        if (nextBackground2 != null)
        {
            nextBackground2.SetActive(false);
        }
    }

    public void SetReverse()
    {
        StartCoroutine(Reverse());
    }

    private IEnumerator Reverse()
    {
        // Waits resultCrownGlowTime before shrinking; the shrink lasts popupPlayButtonTime on a
        // clear and 0 on a failure.
        float waitTime = ISingleton<GameManager>.Instance.property.resultCrownGlowTime;
        yield return new WaitForSeconds(waitTime);

        reverse = true;

        TweenWidth tw = GetComponent<TweenWidth>();
        if (tw != null)
        {
            tw.ResetToBeginning();
            tw.enabled = true;
            tw.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? ISingleton<GameManager>.Instance.property.popupPlayButtonTime : 0.0f;
            tw.from = startWidth;
            tw.to = 0;

            // The width is set to startWidth before the tween's first update, so the shrink starts
            // from full width.
            sprite.width = startWidth;
        }
    }
}
