// Stand-in for Google Play Games' PlayGamesPlatform: Activate only notes that it was asked; Social keeps the engine's local user.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null)
			{
				Instance = new PlayGamesPlatform();
				Debug.Log("Google Play Games: activated (stand-in, the engine's Social stays in use)");
			}
			return Instance;
		}
	}
}
