/*
 * Fills a sprite from 0 to 1 over popupBackgroundTimeForGreat each time it is enabled, then
 * activates nextBackground once; OnDisable turns that object off again.
 */
using UnityEngine;

public class GamePopupBackgroundFill : MonoBehaviour
{
    public GameObject nextBackground;
    private UISprite sprite;
    private float tweenDuration;
    private bool tween;
    private float currTime;
    public AnimationCurve tweenCurve;

    private void Awake()
    {
        tweenDuration = ISingleton<GameManager>.Instance.property.popupBackgroundTimeForGreat;

        sprite = GetComponent<UISprite>();
    }

    public void TweenEnd()
    {
        if (nextBackground != null)
        {
            nextBackground.SetActive(true);
        }
    }

    private void OnEnable()
    {
        // Rearms the tween and empties the fill, so each showing replays it.
        tween = true;
        currTime = 0.0f;

        sprite.fillAmount = 0.0f;
    }

    private void OnDisable()
    {
        gameObject.SetActive(false);

        if (nextBackground != null)
        {
            nextBackground.SetActive(false);
        }
    }

    private void Update()
    {
        if (tween)
        {
            currTime += Time.deltaTime;

            float delta = 0.0f;
            // On a failed puzzle the first Update jumps straight to full fill. Example: with a 0.4
            // s duration, 0.1 s in gives fillAmount 0.25; once currTime passes 0.4 the fill is 1,
            // the tween stops and TweenEnd runs once.
            if (currTime > tweenDuration || !ISingleton<GameManager>.Instance.GetCurrentClear())
            {
                delta = 1.0f;
                tween = false;
                currTime = 0.0f;

                TweenEnd();
            }
            else
            {
                delta = currTime / tweenDuration;
            }
            // Time 0 ~ Duration -> Value 0 ~ 1
            sprite.fillAmount = delta;
        }
    }
}
