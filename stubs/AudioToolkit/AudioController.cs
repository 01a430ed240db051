// Replacement for the audio toolkit's AudioController, written from the game's calls.
// No device: it keeps what plays (a sound until stopped, music until other music replaces it) and,
// for the host to read, every sound started.
using System.Collections.Generic;

public static class AudioController
{
	public static readonly List<string> playing = new List<string>();
	public static readonly List<string> played = new List<string>();
	public static string music;

	public static void Play(string audioID)
	{
		played.Add(audioID);
		if (!playing.Contains(audioID)) playing.Add(audioID);
	}

	public static void Play(string audioID, float volume) { Play(audioID); }

	public static void PlayMusic(string audioID)
	{
		if (music != null) playing.Remove(music);
		music = audioID;
		Play(audioID);
	}

	public static bool IsPlaying(string audioID) { return playing.Contains(audioID); }

	public static void Stop(string audioID)
	{
		playing.Remove(audioID);
		if (music == audioID) music = null;
	}
}
