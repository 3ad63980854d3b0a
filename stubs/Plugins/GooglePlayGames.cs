// Stands in for the Google Play Games plug-in: a social platform whose sign-in succeeds while the network is up.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform s_instance;
		bool m_authenticated;

		public static PlayGamesPlatform Instance { get { return s_instance ??= new PlayGamesPlatform(); } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return m_authenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			// Signs in at once, without UI, exactly when the network is up.
			m_authenticated = Application.internetReachability != NetworkReachability.NotReachable;
			Debug.Log("PlayGames: sign-in " + (m_authenticated ? "succeeded" : "failed, no network"));
			if (callback != null)
				callback(m_authenticated);
		}

		public void SignOut()
		{
			m_authenticated = false;
			Debug.Log("PlayGames: signed out");
		}

		public void ShowLeaderboardUI() { Debug.Log(m_authenticated ? "PlayGames: showing the leaderboards" : "PlayGames: ShowLeaderboardUI needs a signed-in user"); }

		public void ShowAchievementsUI() { Debug.Log(m_authenticated ? "PlayGames: showing the achievements" : "PlayGames: ShowAchievementsUI needs a signed-in user"); }

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			// The stand-in's game defines no achievements.
			if (callback != null)
				callback(new IAchievement[0]);
		}
	}
}
