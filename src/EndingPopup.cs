/*
 * Once enabled, waits the parent scene's animation time plus 0.1 s, then shows the grow-up popup
 * once; disabling hides the home button.
 */
using UnityEngine;

public class EndingPopup : MonoBehaviour
{
    public EndingScene parentPopup;
    public GameObject growupPopup;
    public GameObject homeButton;

    float currTime = 0f;

    bool wait = true;


    void OnEnable()
    {
        wait = false;
    }

    void OnDisable()
    {
        homeButton.SetActive(false);

    }

    void Update()
    {
        if (!wait)
        {
            currTime += Time.deltaTime;
            if (currTime > parentPopup.aniTime + 0.1f)
            {
                growupPopup.SetActive(true);
                wait = true;
                currTime = 0;
            }
        }
    }   
}
