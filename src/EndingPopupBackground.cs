/*
 * After enable, waits the parent scene's animation time and then scrolls the texture each frame.
 * Disabling stops the scrolling and restores the UV rect captured in Awake.
 */
using UnityEngine;

public class EndingPopupBackground : MonoBehaviour {

    public EndingScene parentPopup;

    UITexture texture;
    bool uvScrolling = false;

    float currTime = 0f;
    Rect rect;

    bool wait = true;

    void OnEnable()
    {
        wait = false;
    }

    void OnDisable()
    {
        texture.uvRect = rect;
        uvScrolling = false;
    }

	// Use this for initialization
	void Awake () {
        texture = gameObject.GetComponent<UITexture>();
        rect = texture.uvRect;
	}
	
	// Update is called once per frame
	void Update () {
        if(!wait)
        {
            currTime += Time.deltaTime;
            if (currTime > parentPopup.aniTime)
            {
                uvScrolling = true;
                wait = true;
                currTime = 0;
            }
               
        }

        if (uvScrolling)
        {
            Rect rect = texture.uvRect;
            // Shifts the UV rect by 0.5 per second, one full UV width every 2 seconds.
            rect.x += Time.deltaTime * 0.5f;
            texture.uvRect = rect;
        }

	}
}
