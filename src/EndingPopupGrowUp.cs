/*
 * Restarts its scale and alpha tweens on each enable. The duration is zero when the current game
 * is not cleared, so the popup jumps straight to its end state. EndAnimation hides the popup and
 * shows the home button.
 */
using UnityEngine;

public class EndingPopupGrowUp : MonoBehaviour {
    public GameObject homeButton;
    public float duration = 0.5f;

    void Awake()
    {
        TweenScale ts = this.GetComponent<TweenScale>();
        if(ts != null)
        {
            ts.duration = duration;
        }

        TweenAlpha ta = this.GetComponent<TweenAlpha>();
        if(ta != null)
        {
            ta.duration = duration;
        }
    }


    void OnEnable()
    {
        TweenScale ts = this.GetComponent<TweenScale>();
        if(ts != null)
        {
            ts.ResetToBeginning();
            ts.enabled = true;
            // Zero duration makes the tween finish at once.
            ts.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? duration : 0;
        }

        TweenAlpha ta = this.GetComponent<TweenAlpha>();
        if(ta != null)
        {
            ta.ResetToBeginning();
            ta.enabled = true;
            ta.duration = ISingleton<GameManager>.Instance.GetCurrentClear() ? duration : 0;
        }
    }
    public void EndAnimation()
    {  
        gameObject.SetActive(false);
        homeButton.SetActive(true);
    }
}
