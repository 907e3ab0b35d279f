using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The game's sound front over MasterAudio: plays sound groups and music, and keeps the sound and
/// music switches across starts. "[None]" (the unset [SoundGroup] value) and empty names play
/// nothing.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	private const string NoSound = "[None]";
	private const string SoundEnabledKey = "SoundEnabled";
	private const string MusicEnabledKey = "MusicEnabled";
	private const float MusicFadeTime = 1f;

	private static bool soundEnabled = true;
	private static bool musicEnabled = true;
	private static float musicVolume = 1f;

	void Awake()
	{
		instance = this;
		soundEnabled = EncryptedPlayerPrefs.GetInt(SoundEnabledKey, 1) == 1;
		musicEnabled = EncryptedPlayerPrefs.GetInt(MusicEnabledKey, 1) == 1;
	}

	public static void PlaySound(string soundGroup)
	{
		if (soundEnabled && !IsNone(soundGroup))
		{
			MasterAudio.PlaySound(soundGroup);
		}
	}

	/// <summary>
	/// Stops every playing instance of the group (a looping sound plays until stopped).
	/// </summary>
	public static void StopSound(string soundGroup)
	{
		if (!IsNone(soundGroup))
		{
			MasterAudio.StopAllOfSound(soundGroup);
		}
	}

	public static void PlayMusic(string clip, float volume = 1f)
	{
		if (IsNone(clip))
			return;

		musicVolume = volume;
		MasterAudio.ChangePlaylistByName(clip);
		MasterAudio.FadePlaylistToVolume(musicEnabled ? musicVolume : 0f, 0f);
	}

	public static void FadeMusicOut()
	{
		MasterAudio.FadePlaylistToVolume(0f, MusicFadeTime);
	}

	public static void FadeMusicIn()
	{
		MasterAudio.FadePlaylistToVolume(musicEnabled ? musicVolume : 0f, MusicFadeTime);
	}

	public bool GetSoundEnabled()
	{
		return soundEnabled;
	}

	public void SetSoundEnabled(bool enabled)
	{
		soundEnabled = enabled;
		EncryptedPlayerPrefs.SetInt(SoundEnabledKey, enabled ? 1 : 0);
		EncryptedPlayerPrefs.Save();
	}

	public bool GetMusicEnabled()
	{
		return musicEnabled;
	}

	/// <summary>
	/// Music off keeps the playlist running at no volume, so switching it on resumes it.
	/// </summary>
	public void SetMusicEnabled(bool enabled)
	{
		musicEnabled = enabled;
		EncryptedPlayerPrefs.SetInt(MusicEnabledKey, enabled ? 1 : 0);
		EncryptedPlayerPrefs.Save();
		MasterAudio.FadePlaylistToVolume(enabled ? musicVolume : 0f, 0f);
	}

	private static bool IsNone(string name)
	{
		return string.IsNullOrEmpty(name) || name == NoSound;
	}
}
