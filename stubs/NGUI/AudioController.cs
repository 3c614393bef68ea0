// Stand-in for the audio toolkit (AudioController, AudioObject): no sound device; it keeps what plays and its volume.
using System.Collections.Generic;
using UnityEngine;

// One AudioObject (with an AudioSource) per audio id, made on first play and kept. Music started by
// PlayMusic is reported as `music: ID`; a volume of 0 plays nothing.
public static class AudioController
{
	static readonly Dictionary<string, AudioObject> sObjects = new Dictionary<string, AudioObject>();
	static AudioObject sMusic;

	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		if (volume <= 0f)
			return null;
		AudioObject audio;
		if (!sObjects.TryGetValue(audioID, out audio) || audio == null)
		{
			GameObject go = new GameObject("AudioObject " + audioID);
			go.AddComponent<AudioSource>();
			audio = go.AddComponent<AudioObject>();
			sObjects[audioID] = audio;
		}
		audio.Play(volume);
		return audio;
	}

	public static AudioObject PlayMusic(string audioID, float volume, float delay, float startTime)
	{
		if (volume <= 0f)
			return null;
		StopMusic();
		sMusic = Play(audioID, volume, delay, startTime);
		EngineHost.Report("music", audioID);
		return sMusic;
	}

	public static bool IsPlaying(string audioID)
	{
		AudioObject audio;
		return sObjects.TryGetValue(audioID, out audio) && audio != null && audio.IsPlaying();
	}

	public static AudioObject GetCurrentMusic()
	{
		return sMusic != null && sMusic.IsPlaying() ? sMusic : null;
	}

	public static void Stop(string audioID, float fadeOut)
	{
		AudioObject audio;
		if (sObjects.TryGetValue(audioID, out audio) && audio != null)
			audio.Stop(fadeOut);
	}

	public static void StopAll(float fadeOut)
	{
		foreach (AudioObject audio in sObjects.Values)
			if (audio != null)
				audio.Stop(fadeOut);
	}

	public static void StopMusic()
	{
		if (GetCurrentMusic() != null)
			sMusic.Stop(0f);
		sMusic = null;
	}
}

// A playing sound. No sound is heard, so no fade level is kept: a fade-in changes nothing, and a fade-out
// stops the sound when its time has run in game time.
public class AudioObject : MonoBehaviour
{
	public float volume;

	bool mPlaying;
	float mFadeOutLeft;

	internal bool IsPlaying() { return mPlaying; }

	internal void Play(float volume)
	{
		this.volume = volume;
		mPlaying = true;
		mFadeOutLeft = 0f;
	}

	internal void Stop(float fadeOut)
	{
		if (fadeOut > 0f)
			FadeOut(fadeOut);
		else
		{
			mPlaying = false;
			mFadeOutLeft = 0f;
		}
	}

	public void FadeIn(float time) { }

	public void FadeOut(float time)
	{
		if (time <= 0f)
			Stop(0f);
		else
			mFadeOutLeft = time;
	}

	void Update()
	{
		if (mFadeOutLeft > 0f && (mFadeOutLeft -= Time.deltaTime) <= 0f)
			Stop(0f);
	}
}
