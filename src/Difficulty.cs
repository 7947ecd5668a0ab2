/*
 * Label that shows the difficulty and grid size for a game type and takes the theme color every
 * frame. DestroyThis does nothing on its first call after each enable except clear firstGame. On
 * later calls it cross-fades: a clone fades from 1 to 0 and then destroys itself, while this label
 * fades in from 0 to 1 and drops its tween when done.
 */
using UnityEngine;

public class Difficulty : MonoBehaviour {

    UILabel difficulty;

    [HideInInspector]
    public bool firstGame = true;

    // Use this for initialization
    void Awake() {
        difficulty = gameObject.GetComponent<UILabel>();
    }



    public void SetDifficulty(GameType gameType)
    {
        // Game types not listed leave the text unchanged.
        switch (gameType)
        {
            case GameType._2x2: difficulty.text = "EASY / 2 X 2"; break;
            case GameType._3x3: difficulty.text = "EASY / 3 X 3"; break;
            case GameType._3x4: difficulty.text = "NORMAL / 3 X 4"; break;
            case GameType._4x4: difficulty.text = "NORMAL / 4 X 4"; break;
            case GameType._4x5: difficulty.text = "HARD / 4 X 5"; break;
            case GameType._5x5: difficulty.text = "HARD / 5 X 5"; break;                    
        }
    }

    public void DestroyThis()
    {
        if (firstGame == false)
        {
            // The clone carries the text shown at the moment of the call, so it fades the old text
            // out while this label fades in.
            GameObject go = GameObject.Instantiate(this.gameObject) as GameObject;
            TweenAlpha ta = go.GetComponent<TweenAlpha>();
            if (ta == null)
                ta = go.AddComponent<TweenAlpha>();

            ta.duration = ISingleton<GameManager>.Instance.property.waitTimeForBoardChange;
            ta.from = 1.0f;
            ta.to = 0.0f;

            Difficulty d = go.GetComponent<Difficulty>();
            // The clone destroys itself when its fade finishes.
            EventDelegate ed = new EventDelegate(d, "TweenEnd");
            ta.onFinished.Add(ed);

            Vector3 pos = transform.localPosition;
            go.transform.parent = transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = pos;
            

            TweenAlpha ta2 = this.gameObject.GetComponent<TweenAlpha>();
            if (ta2 == null)
                ta2 = this.gameObject.AddComponent<TweenAlpha>();

            ta2.duration = ISingleton<GameManager>.Instance.property.waitTimeForBoardChange;
            ta2.from = 0.0f;
            ta2.to = 1.0f;

            // Removing the tween once finished means the next call adds a fresh tween.
            EventDelegate ed2 = new EventDelegate(this, "TweenEnd2");
            ta2.onFinished.Add(ed2);

        }
        else
        {
            firstGame = false;
        }
    }

	// Update is called once per frame
	void Update () {
        Color themeColor = ISingleton<GameManager>.Instance.mainColor.GetColor(0);
        difficulty.color = themeColor;
	}

    void OnDisable()
    {
        firstGame = true;
    }

    public void TweenEnd()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void TweenEnd2()
    {
        TweenAlpha ta = this.gameObject.GetComponent<TweenAlpha>();
        if (ta != null)
            GameObject.Destroy(ta);
    }
}
