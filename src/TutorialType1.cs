/*
 * Cycles through a set of textures on a timer while enabled. Next activates the tutorial object at
 * nextIndex in GameManager, unless the application is quitting.
 */
using UnityEngine;
using System.Collections;

public class TutorialType1 : TutorialType
{
	public UITexture uiTex;
	public Texture2D[] texArray;
	private int currIndex;
	public float updateTime = 0.5f;
	public int nextIndex = 1;

	private bool quit;

	void Start ()
	{
	}

	void OnEnable ()
	{
		currIndex = 0;
		StartCoroutine (TexAnimation ());
	}

	void OnDisable ()
	{
	}

	IEnumerator TexAnimation ()
	{
		while (true) {
			yield return new WaitForSeconds (updateTime);
			++currIndex;
			// Wraps to 0 after the last texture, so with three textures the index goes 1, 2, 0, 1
			// and so on.
			currIndex = currIndex % texArray.Length;
			uiTex.mainTexture = texArray [currIndex];
		}
	}

	void OnApplicationQuit ()
	{
		// Set on quit so Next does not activate another object during shutdown.
		quit = true;
	}

	override public void Next ()
	{
		base.Next ();
		if (quit == false) {
			GameManager.Instance.currTutorial = nextIndex;
			GameManager.Instance.tutorialType [GameManager.Instance.currTutorial].SetActive (true);
		}
	}
}
