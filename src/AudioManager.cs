/*
 * Plays sound effects and looping music through AudioController at volumes read from
 * UserInfoManager. Play, Stop, StopAll and PlayMusic return at once when the matching volume is
 * zero, so with sound muted even Stop and StopAll do nothing. PlayMusic hands off to a coroutine
 * that fades out the current music over FADE_TIME, waits that long, then starts the new track
 * looped and fades it in. UpdateMusic applies the music volume to the playing track, and StopMusic
 * stops music whatever the volume.
 */
using System.Collections;

public class AudioManager : Singleton<AudioManager>
{
	const float FADE_TIME = 1.0f;

    public void Play(string id)
    {
        var volume = Singleton<UserInfoManager>.Instance.GetSoundVolume();
        if (volume == 0)
            return;

        AudioController.Play(id, volume, 0, 0);
    }

    public void Stop(string id)
    {
        var volume = Singleton<UserInfoManager>.Instance.GetSoundVolume();
        if (volume == 0)
            return;

        AudioController.Stop(id, 0);
    }

    public void StopAll()
    {
        var volume = Singleton<UserInfoManager>.Instance.GetSoundVolume();
        if (volume == 0)
            return;

        AudioController.StopAll(0);
    }

    public void PlayMusic(string id)
    {
        var volume = Singleton<UserInfoManager>.Instance.GetBgmVolume();
        if (volume == 0)
            return;

        StartCoroutine(playForCoroutine(id, volume));
    }
	IEnumerator playForCoroutine(string id, float volume)
	{
		// Asking for the track already playing does nothing, so repeated calls do not restart it.
		if (AudioController.IsPlaying(id))
			yield break;

        var currentObject = AudioController.GetCurrentMusic();
        if (currentObject != null)
		{
            currentObject.FadeOut(FADE_TIME);
            yield return new UnityEngine.WaitForSeconds(FADE_TIME);
        }

        var newObject = AudioController.PlayMusic(id, volume, 0, 0);
        if (newObject != null)
        {
            // Looping is set on the AudioSource of the returned object before the fade-in starts.
            newObject.gameObject.GetComponent<UnityEngine.AudioSource>().loop = true;
            newObject.FadeIn(FADE_TIME);
        }
	}

    public void UpdateMusic()
    {
        AudioObject audioObject = AudioController.GetCurrentMusic();
        if (audioObject != null)
            audioObject.volume = Singleton<UserInfoManager>.Instance.GetBgmVolume();
    }
    
    public void StopMusic()
    {
        AudioController.StopMusic();
    }
}
