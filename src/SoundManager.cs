using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds and its music from Resources/Sounds, through two AudioSources on its own
/// object: one for the effects, one looping for the music. The settings are GameManager's (sound
/// on, music on).
/// </summary>
public class SoundManager : ISingleton<SoundManager>
{
	/// <summary>
	/// The names that PlaySound is called with; each loads Resources "Sounds/" + name.
	/// </summary>
	private static string[] soundNames = {
		"button",
		"reset",
		"move",
		"select",
		"unselect",
		"success",
		"fail",
		"crown",
	};
	private const string bgmName = "bgm";

	private Dictionary<string, AudioClip> dicSound = new Dictionary<string, AudioClip> ();
	private AudioSource soundSource;
	private AudioSource bgmSource;
	/// <summary>
	/// Counts PauseBGMandPlayBGM calls, so a newer call takes the volume over from an older one.
	/// </summary>
	private int duckCount = 0;

	public void Init ()
	{
		// GameManager calls Init once per start; the sources are made only the first time.
		if (soundSource != null)
			return;

		soundSource = gameObject.AddComponent<AudioSource> ();
		soundSource.playOnAwake = false;

		bgmSource = gameObject.AddComponent<AudioSource> ();
		bgmSource.playOnAwake = false;
		bgmSource.loop = true;
		bgmSource.volume = 1.0f;

		foreach (string name in soundNames) {
			AudioClip clip = Resources.Load ("Sounds/" + name) as AudioClip;
			if (clip != null) {
				dicSound [name] = clip;
			} else {
				Debug.Log ("Sound not found: " + name);
			}
		}

		bgmSource.clip = Resources.Load ("Sounds/" + bgmName) as AudioClip;
		if (bgmSource.clip == null) {
			Debug.Log ("Sound not found: " + bgmName);
		}

		PlayBGM ();
	}

	/// <summary>
	/// Does nothing while sound is off, before Init, or for a name that has no clip.
	/// </summary>
	public void PlaySound (string name)
	{
		if (soundSource == null)
			return;
		if (GameManager.Instance.IsSoundOn () == false)
			return;

		AudioClip clip;
		if (dicSound.TryGetValue (name, out clip)) {
			soundSource.PlayOneShot (clip);
		}
	}

	/// <summary>
	/// Starts or resumes the music, only while the music setting is on.
	/// </summary>
	public void PlayBGM ()
	{
		if (bgmSource == null || bgmSource.clip == null)
			return;
		if (GameManager.Instance.IsBGMOn () == false)
			return;

		if (bgmSource.isPlaying == false) {
			bgmSource.Play ();
		}
	}

	public void PauseBGM ()
	{
		if (bgmSource == null)
			return;
		bgmSource.Pause ();
	}

	/// <summary>
	/// Lowers the music to bgmMinVolumeWhenEndGame for the given seconds, then brings it back to full
	/// volume over bgmResumeTime.
	/// </summary>
	public void PauseBGMandPlayBGM (float seconds)
	{
		if (bgmSource == null)
			return;
		++duckCount;
		StartCoroutine (DuckBGM (duckCount, seconds));
	}

	private IEnumerator DuckBGM (int count, float seconds)
	{
		Property property = GameManager.Instance.property;

		bgmSource.volume = property.bgmMinVolumeWhenEndGame;
		yield return new WaitForSeconds (seconds);

		float currTime = 0;
		float minVolume = property.bgmMinVolumeWhenEndGame;
		// A later call owns the volume from its start; this one then stops without touching it.
		while (count == duckCount && currTime < property.bgmResumeTime) {
			bgmSource.volume = Mathf.Lerp (minVolume, 1.0f, currTime / property.bgmResumeTime);
			yield return null;
			currTime += Time.deltaTime;
		}

		if (count == duckCount) {
			bgmSource.volume = 1.0f;
		}
	}
}
