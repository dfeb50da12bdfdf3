using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Music, one-shot effects and looping clips. The volumes come from the sound settings:
/// PlayerPrefs "SetMusic01" for music and "SetMusic02" for effects and loops.
/// </summary>
public class AudioManager : MonoBehaviour {

	public static AudioManager instance;

	public AudioClip opMusic, backgroundMusic, bossMusic;
	// Indexed by SoundEffects; the girl's clip replaces the default where she has one.
	public AudioClip[] effectClips;
	public AudioClip[] girlEffectClips;

	AudioSource musicSource, effectSource;
	List<AudioSource> loopSources = new List<AudioSource>();
	float effectVolume;

	void Awake() {
		instance = this;
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		effectSource = gameObject.AddComponent<AudioSource>();
		setBgMusicProperties();
	}

	public void setBgMusicProperties() {
		musicSource.volume = PlayerPrefs.GetFloat("SetMusic01", 1.0f);
		effectVolume = PlayerPrefs.GetFloat("SetMusic02", 0.5f);
		effectSource.volume = effectVolume;
	}

	public void playOpMusic(bool play) { playMusic(opMusic, play); }
	public void playBackgroundMusic(bool play) { playMusic(backgroundMusic, play); }
	public void playBossMusic(bool play) { playMusic(bossMusic, play); }

	void playMusic(AudioClip clip, bool play) {
		if (!play) {
			if (musicSource.clip == clip) musicSource.Stop();
			return;
		}
		if (musicSource.clip == clip && musicSource.isPlaying) return;
		musicSource.clip = clip;
		musicSource.Play();
	}

	public void playSoundEffect(SoundEffects effect, bool isGirl) {
		int index = (int)effect;
		AudioClip clip = effectClips[index];
		if (isGirl && index < girlEffectClips.Length && girlEffectClips[index]) clip = girlEffectClips[index];
		if (clip) effectSource.PlayOneShot(clip);
	}

	/// <summary>
	/// The source looping this clip, or a new one for it.
	/// </summary>
	AudioSource loopSource(AudioClip clip) {
		for (int i = 0; i < loopSources.Count; i++)
			if (loopSources[i].clip == clip) return loopSources[i];
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = true;
		loopSources.Add(source);
		return source;
	}

	public void loopClipDirect(AudioClip clip) {
		AudioSource source = loopSource(clip);
		source.volume = effectVolume;
		if (!source.isPlaying) source.Play();
	}

	/// <summary>
	/// Starts the loop and moves its volume from fromKey to toKey of the effect volume over
	/// duration.
	/// </summary>
	public void loopClipLerp(float fromKey, float toKey, float duration, AudioClip clip) {
		AudioSource source = loopSource(clip);
		if (!source.isPlaying) source.Play();
		StartCoroutine(lerpVolume(source, fromKey * effectVolume, toKey * effectVolume, duration, false));
	}

	public void loopClipFadeout(AudioClip clip, float duration) {
		AudioSource source = loopSource(clip);
		StartCoroutine(lerpVolume(source, source.volume, 0, duration, true));
	}

	IEnumerator lerpVolume(AudioSource source, float from, float to, float duration, bool stopAtEnd) {
		float preTime = 0;
		while (preTime < duration) {
			source.volume = Mathf.Lerp(from, to, preTime / duration);
			preTime += Time.deltaTime;
			yield return null;
		}
		source.volume = to;
		if (stopAtEnd) source.Stop();
	}
}
