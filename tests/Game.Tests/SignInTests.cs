using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using Normeno.SDK.Argo;
using PriraRen.Skeleton.Argo;
using PriraRen.Skeleton.Scores;
using PriraRen.Skeleton.Scores.Providers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class SignInTests
	{
		/// <summary>
		/// The token goes from the [Fact] into both isolated runs, so FacebookSignIn meets the
		/// account OtherPlayerLinks linked.
		/// </summary>
		const string TokenKey = "SignInTests.Token";

		static void Close(GameObject a_root, string a_title)
		{
			// Fails unless a_title is the pop-up shown, then closes it.
			Assert.Equal(a_title, Shown());
			Click(a_root, "CloseButton");
		}

		static GameObject Boot()
		{
			GameObject root = Play.Scene("game");
			BootTests.Startup();
			return root;
		}

		static Button FacebookButton(GameObject a_root)
		{
			return Tree(a_root.transform).Select(t => t.GetComponent<FacebookLoginButton>()).First(b => b != null).GetComponent<Button>();
		}

		[Fact]
		public void FacebookSignInLinksArgoAndShowsPopUps()
		{
			// A fresh token each run gives an account no earlier run used.
			AppContext.SetData(TokenKey, "EAA" + Guid.NewGuid().ToString("N"));
			Isolated.Run(typeof(SignInTests), nameof(OtherPlayerLinks));
			Isolated.Run(typeof(SignInTests), nameof(FacebookSignIn));
		}

		public static void OtherPlayerLinks()
		{
			GameObject root = Boot();
			bool linked = false;
			ArgoManager.Instance.m_onSocialProvidersUpdated += p => linked = p.ContainsKey(ArgoAuthFacade.Providers.facebook);
			FacebookStandIn.UseTokenOnNextLogin((string)AppContext.GetData(TokenKey));
			Click(root, "FacebookLoginButton");
			Play.Until(() => linked, 5, "the link");
		}

		public static void FacebookSignIn()
		{
			GameObject root = Boot();
			ArgoManager argo = ArgoManager.Instance;
			List<string> argoEvents = new List<string>();
			argo.m_onSocialProvidersUpdated += p => argoEvents.Add(string.Join(",", p.Keys));
			argo.m_onUpdateIdentifyConflict += () => argoEvents.Add("conflict");

			// Offline, a failed login and a cancelled one each show a pop-up and raise no Argo
			// event.
			EngineHost.Internet = false;
			Click(root, "FacebookLoginButton");
			Close(root, "No connection");
			EngineHost.Internet = true;
			FacebookStandIn.FailNextLogin("denied");
			Click(root, "FacebookLoginButton");
			Close(root, "Something went wrong");
			FacebookStandIn.CancelNextLogin();
			Click(root, "FacebookLoginButton");
			Close(root, "Something went wrong");
			Assert.Empty(argoEvents);
			// Shown through its enable, start and each failure, the button holds one subscription; hidden, none.
			Func<int> handlers = () => ((Delegate)typeof(FacebookManager).GetField("OnLoginFail", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
				?.GetInvocationList().Count(d => d.Target is FacebookLoginButton) ?? 0;
			Assert.Equal(1, handlers());

			Click(root, "Log in with Facebook");
			Close(root, "Logged in");
			Assert.False(FacebookButton(root).gameObject.activeSelf);
			Assert.Equal(0, handlers());
			Play.Until(() => argoEvents.Count == 1, 5, "the link");
			Assert.Equal(new[] { "facebook" }, argoEvents);
			Assert.True(Play.Logs.Has("Analytics.CustomEvent: login {sign_up_method=facebook}"));
			// Kept to log in with again after Argo's logout.
			string firstToken = FacebookManager.SessionToken;

			FacebookManager.Instance.RequestLogOut();
			Assert.Equal("Log out?", Shown());
			Click(root, "Log out");
			Close(root, "Logged out");
			Assert.False(FB.IsLoggedIn);
			Assert.True(Play.Logs.Has("Analytics.CustomEvent: logout {sign_up_method=facebook}"));

			// This player is still linked to the first account in Argo: another account conflicts.
			FacebookManager.Instance.Login();
			Close(root, "Logged in");
			Play.Until(() => argoEvents.Count == 2, 5, "the conflict");
			Assert.Equal(new[] { "facebook", "conflict" }, argoEvents);

			// Argo's logout revokes the first token: logging in with it again is refused (expired).
			argo.LogOut();
			Play.Until(() => Play.Logs.Has("path : '/prod/logout/facebook'"), 5, "the Argo logout");
			FacebookManager.Instance.LogOut();
			Close(root, "Logged out");
			FacebookStandIn.UseTokenOnNextLogin(firstToken);
			FacebookManager.Instance.Login();
			Close(root, "Logged in");
			Play.Until(() => Play.Logs.Has("statusCode: 401"), 5, "the refusal");
			// One more second of frames shows no late event follows the refusal.
			EngineHost.RunUntil(() => false, 1);
			Assert.Equal(2, argoEvents.Count);

			// The other player's account: this device now signs in as that player, so its data must be chosen again.
			FacebookManager.Instance.LogOut();
			Close(root, "Logged out");
			FacebookStandIn.UseTokenOnNextLogin((string)AppContext.GetData(TokenKey));
			FacebookManager.Instance.Login();
			Close(root, "Logged in");
			Play.Until(() => argoEvents.Count == 3, 5, "the identity change");
			Assert.Equal(new[] { "facebook", "conflict", "facebook" }, argoEvents);
			// RunUntil returns false on timeout; the message then shows the state reached.
			Assert.True(EngineHost.RunUntil(() => argo.CurrentConnectionState == ArgoManager.ConnectionState.USER_SYNC_REQUIRED, 5), "state " + argo.CurrentConnectionState);
			Assert.True(UnityEngine.Object.FindObjectOfType<SaveConflictPanel>() != null);
		}

		[Fact]
		public void LeaderboardsFillOnceFacebookIsLinked() { Isolated.Run(typeof(SignInTests), nameof(Leaderboards)); }

		public static void Leaderboards()
		{
			GameObject root = Boot();
			// The score provider is found among the link event's subscribers; Single requires
			// exactly one.
			AppScoreProvider scores = ArgoManager.Instance.m_onSocialProvidersUpdated.GetInvocationList().Select(d => d.Target).OfType<AppScoreProvider>().Single();
			// 90000 to 99998, so this run's score stands apart from the fixed board entries.
			int score = 90000 + new System.Random().Next(9999);
			scores.LogScore(score);
			EngineHost.RunFrame();
			Assert.NotEqual(LeaderboardStatusEnum.COMPLETE, scores.CurrentStatus);
			// Before Facebook is linked, the score is not sent.
			Assert.False(Play.Logs.Has("path : '/prod/scores', method : PUT"));

			Click(root, "FacebookLoginButton");
			Play.Until(() => scores.CurrentStatus == LeaderboardStatusEnum.COMPLETE && scores.GetScoreData(ScoreTypeEnum.FRIENDS).Length > 0, 5, "the boards");
			LeaderboardData weekly = scores.GetLeaderboardData(ScoreTypeEnum.WEEKLY), friends = scores.GetLeaderboardData(ScoreTypeEnum.FRIENDS);
			Assert.Equal(new[] { "weekly_highscores", "friends_highscores" }, new[] { weekly.Id, friends.Id });
			Assert.Contains(weekly.ScoreData, s => s.m_name == "Mia" && s.m_score == 4200);
			Assert.Contains(friends.ScoreData, s => s.m_name == "Mia" && s.m_score == 9800);

			scores.LogScore(score);
			EngineHost.RunFrame();
			// Both boards are refreshed to fetch the saved score.
			weekly.RefreshData();
			friends.RefreshData();
			Play.Until(() => weekly.ScoreData.Any(s => s.m_score == score) && friends.ScoreData.Any(s => s.m_score == score), 5, "the saved score on both boards");
		}

		[Fact]
		public void GooglePlayGamesButtonSignsInAndOut()
		{
			Isolated.Run(typeof(SignInTests), nameof(GoogleAndroid));
			Isolated.Run(typeof(SignInTests), nameof(GoogleHiddenOnIos));
		}

		public static void GoogleAndroid()
		{
			// Set before the scene loads, so boot sees the platform.
			EngineHost.Platform = RuntimePlatform.Android;
			GameObject root = Boot();

			Click(root, "Sign in with Google");
			Close(root, "Signed in");
			Assert.True(Social.localUser.authenticated);
			Click(root, "Sign out of Google");
			Close(root, "Signed out");
			Assert.False(Social.localUser.authenticated);
			EngineHost.Internet = false;
			Click(root, "Sign in with Google");
			Assert.Equal("No connection", Shown());
			Assert.True(Play.Logs.Has("Connect to the internet to sign in."));
		}

		public static void GoogleHiddenOnIos()
		{
			EngineHost.Platform = RuntimePlatform.IPhonePlayer;
			GameObject root = Boot();

			// On iOS the Google button is never active, while Facebook's still is.
			Assert.DoesNotContain(Tree(root.transform), t => t.name == "GoogleLoginButton" && t.gameObject.activeInHierarchy);
			Assert.True(FacebookButton(root).isActiveAndEnabled);
		}
	}
}
