/*
 * Each time the object is enabled, its height and alpha tweens, when present, restart from the
 * beginning over popupBackgroundTime.
 */
using UnityEngine;

public class GamePopupBackgroundShadow : MonoBehaviour
{
    private void OnEnable()
    {
        TweenHeight it = GetComponent<TweenHeight>();
        if (it != null)
        {
            // The duration is set before the reset so the replay uses the current property value.
            it.duration = ISingleton<GameManager>.Instance.property.popupBackgroundTime;
            it.ResetToBeginning();
            it.enabled = true;
        }
        TweenAlpha ta = GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.duration = ISingleton<GameManager>.Instance.property.popupBackgroundTime;
            ta.ResetToBeginning();
            ta.enabled = true;
        }
    }
}
