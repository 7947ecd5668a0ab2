/*
 * Shows the current pack and puzzle as a one-based "pack - puzzle" label. A star appears only when
 * GameManager reports that puzzle cleared, and both are tinted each frame with the first main
 * color. DestroyThis cross-fades in the same way as the count display. On each call after the
 * first since enabling, a copy at the same spot fades out and destroys itself, while this object
 * fades in and then removes its tween.
 */
using UnityEngine;

public class PackNumber : MonoBehaviour
{
	private UILabel packNumber;
	public UISprite star;

	[HideInInspector]
	public bool firstGame = true;

	void Awake ()
	{
		packNumber = gameObject.GetComponent<UILabel> ();
	}

	public void SetPackNumber (GameType gameType, int _packNumber, int _puzzleNumber)
	{
		if (packNumber != null) {
			// The stored indices are zero-based, so pack 0, puzzle 4 shows as "1 - 5".
			int p1 = _packNumber + 1;
			int p2 = _puzzleNumber + 1;
			packNumber.text = p1 + " - " + p2;
			bool cleared = GameManager.Instance.IsClear (gameType, _packNumber, _puzzleNumber);
			star.gameObject.SetActive (cleared);
		}
	}

	public void DestroyThis ()
	{
		if (firstGame == false) {
			// The copy keeps the label and star as they stand at this call, and it is the copy
			// that fades out.
			GameObject go = (GameObject)Instantiate (gameObject);

			TweenAlpha ta = go.GetComponent<TweenAlpha> ();
			if (ta == null) {
				ta = go.AddComponent<TweenAlpha> ();
			}
			ta.duration = GameManager.Instance.property.waitTimeForBoardChange;
			ta.from = 1;
			ta.to = 0;
			PackNumber lc = go.GetComponent<PackNumber> ();
			EventDelegate ed = new EventDelegate (lc, "TweenEnd");
			ta.onFinished.Add (ed);

			Vector3 localPos = transform.localPosition;
			go.transform.parent = transform.parent;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = localPos;

			TweenAlpha ta2 = gameObject.GetComponent<TweenAlpha> ();
			if (ta2 == null) {
				ta2 = gameObject.AddComponent<TweenAlpha> ();
			}
			ta2.duration = GameManager.Instance.property.waitTimeForBoardChange;
			ta2.from = 0;
			ta2.to = 1;

			EventDelegate ed2 = new EventDelegate (this, "TweenEnd2");
			ta2.onFinished.Add (ed2);
		} else {
			firstGame = false;
		}
	}

	void Update ()
	{
		Color color = GameManager.Instance.mainColor.GetColor (0);
		packNumber.color = color;
		// The three-argument Color has alpha 1, so the star drops the main color's alpha, while
		// the label takes it.
		star.color = new Color (color.r, color.g, color.b);
	}

	void OnDisable ()
	{
		// Sets the first-call skip again for the next enable.
		firstGame = true;
	}

	public void TweenEnd ()
	{
		Destroy (gameObject);
	}

	public void TweenEnd2 ()
	{
		TweenAlpha ta = gameObject.GetComponent<TweenAlpha> ();
		if (ta != null) {
			Destroy (ta);
		}
	}
}
