using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SdkSceneTests
	{
		[Fact]
		public void EveryButtonDoesItsJob() { Isolated.Run(typeof(SdkSceneTests), nameof(SdkScene)); }

		public static void SdkScene()
		{
			GameObject root = Play.Scene("sdk-test");
			// Startup here is allowed 5 s of frames.
			BootTests.Startup(5);
			Button[] buttons = Play.Tree(root.transform).Where(t => t.name == "Button(Clone)").Select(t => t.GetComponent<Button>()).ToArray();
			Assert.Equal(new[] { "Set User Property 'Test' to 'Active'", "Send Custom Event 'Progress'", "Send Predefined Event 'EventLevelUp'",
				"Fire An Error Event", "GPGS Login", "Show Leaderboard", "Load Achievements", "Show Achievments", "Retrieve Config Values",
				"Take and Share Screenshot", "Visit An App Store Page", "Rate App" }, buttons.Select(Play.Label));
			// Show Leaderboard is clicked once before GPGS Login and once after; only the second
			// shows the boards.
			Assert.Equal(new[] { "Show Leaderboard", "Load Achievements", "Show Achievments" }, buttons.Where(b => !b.interactable).Select(Play.Label));

			foreach (string label in new[] { "Set User Property 'Test' to 'Active'", "Send Custom Event 'Progress'", "Send Predefined Event 'EventLevelUp'",
				"Fire An Error Event", "Show Leaderboard", "GPGS Login", "Show Leaderboard", "Load Achievements", "Show Achievments", "Retrieve Config Values",
				"Take and Share Screenshot", "Visit An App Store Page", "Rate App" })
				Play.Click(root, label);

			string[] expected = { "Log: AnalyticsManager: user property Test = Active",
				"Log: Analytics.CustomEvent: progress {ProgressItem=Mission 1, ProgressAmount=0.4}",
				"Log: Analytics.CustomEvent: EventLevelUp {ParameterLevel=14, ParameterCharacter=TestPlayer}",
				"Exception: System.IndexOutOfRangeException: Index was outside the bounds of the array.",
				"Log: GPGS login status: True", "Log: PlayGames: showing the leaderboards", "Log: Achievements Loaded : 0", "Log: PlayGames: showing the achievements",
				"Log: test_setting : 42", "Log: testArray[0] : first", "Log: testObject[Wassup] : True",
				"Log: NativeShare: would share screenshot " + System.IO.Path.Combine(Application.persistentDataPath, "screenshot.png"),
				"Log: Application.OpenURL: market://details?id=com.example.sampleapp", "Log: Application.OpenURL: market://details?id=com.example.testgame" };
			// Expected lines must appear in this order, with any other lines between them.
			int at = 0;
			foreach (string line in Play.Logs.Lines)
				if (at < expected.Length && line.StartsWith(expected[at])) at++;
			// Names the first expected line not found.
			Assert.True(at == expected.Length, "missing: " + (at < expected.Length ? expected[at] : ""));
			Assert.Equal(1, Play.Logs.Lines.Count(l => l.Contains("showing the leaderboards")));
			// Button 4, GPGS Login, is hidden after the sign-in.
			Assert.False(buttons[4].gameObject.activeSelf);
			Assert.False(string.IsNullOrEmpty(root.GetComponentInChildren<Bugsnag>().BugsnagApiKey));
		}
	}
}
