/*
 * Plays the crown reveal: on enable it restarts its alpha tween with the configured glow time,
 * resets its timer and plays the "crown" sound. Halfway through that time, Update turns on the
 * crown and crown shadow sprites once and, unless every pack is cleared, lets the result popup
 * stop animating. OnTweenEnd turns on the same two sprites from a tween callback.
 */
using UnityEngine;

public class CrownGlow : MonoBehaviour
{
    public GameObject crown;
    public GameObject crownShadow;

    public GamePopup gamePopup;

    bool crownEnabled = false;
    float currTime = 0;

    void OnEnable()
    {
        TweenAlpha ta = GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.duration = ISingleton<GameManager>.Instance.property.resultCrownGlowTime;
            ta.ResetToBeginning();
            ta.enabled = true;
        }

        currTime = 0;
        crownEnabled = false;

        ISingleton<SoundManager>.Instance.PlaySound("crown");
    }

    public void OnTweenEnd()
    {
        UISprite crownSprite = crown.GetComponent<UISprite>();
        crownSprite.enabled = true;

        UISprite crownShadowSprite = crownShadow.GetComponent<UISprite>();
        crownShadowSprite.enabled = true;
    }

    void Update()
    {


        if (!crownEnabled)
        {
            currTime += Time.deltaTime;

            // E.g. a glow time of 1.2 s reveals the crown after 0.6 s.
            if (currTime > ISingleton<GameManager>.Instance.property.resultCrownGlowTime * 0.5f)
            {
                UISprite crownSprite = crown.GetComponent<UISprite>();
                crownSprite.enabled = true;

                UISprite crownShadowSprite = crownShadow.GetComponent<UISprite>();
                crownShadowSprite.enabled = true;

                crownEnabled = true;
                currTime = 0f;

                if (gamePopup != null && ISingleton<GameManager>.Instance.GetCurrentAllPackClear() == false)
                    gamePopup.animating = false;
            }
        }
    }
}
