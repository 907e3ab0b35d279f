// Stand-in for MasterAudio: there is no sound device, so it only records what was asked, in Calls.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		// The last requests, oldest first, e.g. "PlaySound Pop" or "StopBus Ambient".
		public static readonly List<string> Calls = new List<string>();
		public static string CurrentPlaylist;
		public static float PlaylistVolume = 1f;
		public static bool EverythingMuted;
		public static readonly HashSet<string> MutedBuses = new HashSet<string>();

		static void Record(string call)
		{
			if (Calls.Count >= 200)
				Calls.RemoveAt(0);
			Calls.Add(call);
		}

		public static void PlaySound(string soundGroupName)
		{
			Record("PlaySound " + soundGroupName);
		}

		public static void StopAllOfSound(string soundGroupName)
		{
			Record("StopAllOfSound " + soundGroupName);
		}

		public static void FadeOutAllOfSound(string soundGroupName, float fadeTime)
		{
			Record("FadeOutAllOfSound " + soundGroupName + " " + fadeTime);
		}

		public static void StopBus(string busName)
		{
			Record("StopBus " + busName);
		}

		public static void MuteBus(string busName)
		{
			MutedBuses.Add(busName);
			Record("MuteBus " + busName);
		}

		public static void UnmuteBus(string busName)
		{
			MutedBuses.Remove(busName);
			Record("UnmuteBus " + busName);
		}

		public static void ChangePlaylistByName(string playlistName)
		{
			CurrentPlaylist = playlistName;
			Record("ChangePlaylistByName " + playlistName);
		}

		public static void StopPlaylist()
		{
			CurrentPlaylist = null;
			Record("StopPlaylist");
		}

		public static void FadePlaylistToVolume(float volume, float fadeTime)
		{
			// Sets the volume at once, while MasterAudio reaches it gradually over fadeTime.
			PlaylistVolume = volume;
			Record("FadePlaylistToVolume " + volume + " " + fadeTime);
		}

		public static void MuteEverything()
		{
			EverythingMuted = true;
			Record("MuteEverything");
		}

		public static void UnmuteEverything()
		{
			EverythingMuted = false;
			Record("UnmuteEverything");
		}
	}
}
