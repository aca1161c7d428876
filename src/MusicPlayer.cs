using System.Collections;
using UnityEngine;

/// <summary>
/// The map music. Cutscenes fade it out with FadeMusic and bring it back with UnFadeMusic; both
/// are started on this object (MusicPlayer.instance.StartCoroutine), so they keep running when
/// the caller stops its own coroutines. A newer fade takes over from one still running.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer instance;

	/// <summary>Volume the music returns to.</summary>
	public float maxVolume = 1f;
	/// <summary>Seconds a full fade takes.</summary>
	public float fadeTime = 1f;

	AudioSource source;
	int lastFade;

	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public IEnumerator FadeMusic()
	{
		return Fade(0f);
	}

	public IEnumerator UnFadeMusic()
	{
		return Fade(maxVolume);
	}

	IEnumerator Fade(float target)
	{
		int id = ++lastFade;
		while (id == lastFade && source.volume != target)
		{
			// Moves the volume toward target by at most one frame's share of the fade.
			float step = maxVolume * Time.deltaTime / fadeTime;
			source.volume = Mathf.Clamp(target, source.volume - step, source.volume + step);
			yield return null;
		}
	}
}
