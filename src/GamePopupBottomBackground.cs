/*
 * Each time the object is enabled, its height and alpha tweens, when present, replay from the
 * start over resultBottomTime.
 */
using UnityEngine;

public class GamePopupBottomBackground : MonoBehaviour
{
    private void OnEnable()
    {
        TweenHeight th = GetComponent<TweenHeight>();
        if (th != null)
        {
            // The duration is assigned first so the restarted tween runs for the current property
            // value.
            th.duration = ISingleton<GameManager>.Instance.property.resultBottomTime;
            th.ResetToBeginning();
            th.enabled = true;
        }
        TweenAlpha ta = GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.duration = ISingleton<GameManager>.Instance.property.resultBottomTime;
            ta.ResetToBeginning();
            ta.enabled = true;
        }
    }
}
