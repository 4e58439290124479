// Stand-in for ClockStone Audio Toolkit's AudioController: keeps which music and sounds play and music on/off, and logs them and the volume; no sound device.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	static bool _musicEnabled = true;

	public static string currentMusic { get; private set; }
	public static readonly List<string> playedSounds = new List<string>();

	public static object Play(string audioID)
	{
		Debug.Log("AudioController: play " + audioID);
		playedSounds.Add(audioID);
		return null;
	}

	public static object PlayMusic(string audioID, float volume, float delay, float startTime)
	{
		Debug.Log("AudioController: play music " + audioID + (_musicEnabled ? "" : " (music disabled)"));
		if (_musicEnabled)
			currentMusic = audioID;
		return null;
	}

	public static bool IsPlaying(string audioID)
	{
		return audioID == currentMusic;
	}

	public static void EnableMusic(bool b)
	{
		Debug.Log("AudioController: music " + (b ? "on" : "off"));
		_musicEnabled = b;
		if (!b)
			currentMusic = null;
	}

	public static bool IsMusicEnabled()
	{
		return _musicEnabled;
	}

	public static void SetGlobalVolume(float volume)
	{
		Debug.Log("AudioController: volume " + volume);
	}
}
