// Stand-in for the audio asset's static SoundManager: keeps the SFX and music volumes (default 1),
// the mute and pause state, and logs one line for each change and each sound it is asked to play
// (no audio output).
using System;
using UnityEngine;

public static class SoundManager
{
	static float sfxVolume = 1f, musicVolume = 1f;
	static bool muted, paused;

	static void Log(string what) { Debug.Log("[SoundManager] " + what); }

	static string F(float v) { return v.ToString(System.Globalization.CultureInfo.InvariantCulture); }

	static string State() { return (muted ? " (muted)" : "") + (paused ? " (paused)" : ""); }

	public static void SetVolumeSFX(float volume)
	{
		sfxVolume = volume;
		Log("SetVolumeSFX " + F(volume));
	}

	public static void SetVolumeMusic(float volume)
	{
		musicVolume = volume;
		Log("SetVolumeMusic " + F(volume));
	}

	public static float GetVolumeSFX() { return sfxVolume; }

	public static void Mute(bool toggle)
	{
		muted = toggle;
		Log("Mute " + toggle);
	}

	public static void Pause()
	{
		paused = true;
		Log("Pause");
	}

	public static void UnPause()
	{
		paused = false;
		Log("UnPause");
	}

	/// <summary>Starts the music connection (playlist) of that name.</summary>
	public static void PlayConnection(string connectionName)
	{
		Log("PlayConnection " + connectionName + " music " + F(musicVolume) + State());
	}

	public static void PlaySFX(AudioClip clip)
	{
		Log("PlaySFX " + (clip != null ? clip.name : "(none)") + " sfx " + F(sfxVolume) + State());
	}

	/// <summary>The asset's full form. The game's own SoundDuckingSetting enum (src/Enums.cs) lives in
	/// the game assembly, which references this one, so duckingSetting is typed System.Enum: the
	/// caller's enum value converts to it by boxing. runOnEndFunction: src passes null.</summary>
	public static void PlaySFX(string clipName, bool looping, float delay, float volume, float pitch, Vector3 location, Action runOnEndFunction, Enum duckingSetting)
	{
		Log("PlaySFX " + clipName + " volume " + F(volume) + (looping ? " loop" : "") + State());
	}

	public static void PlaySFXLoop(GameObject addTo, string clipName, bool tillDestroy)
	{
		Log("PlaySFXLoop " + clipName + " on " + (addTo != null ? addTo.name : "(none)") + (tillDestroy ? " till destroyed" : "") + State());
	}
}
