using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Starts a scene inside an isolated run as the example does: the shared backend stand-in, a
	/// fresh data path (unless one is given), then the example's own scene builder.
	/// </summary>
	public static class Play
	{
		public const string ServerPortKey = "GameTests.ServerPort";

		public static Logs Logs { get; private set; }

		public static int ServerPort { get { return (int)AppContext.GetData(ServerPortKey); } }

		public static GameObject Scene(string a_name, string a_dataPath = null)
		{
			Logs = new Logs();
			EngineHost.ServerPort = ServerPort;
			EngineHost.DataPath = a_dataPath ?? NewDataPath();
			return Example.Scenes.Build(a_name);
		}

		public static string NewDataPath()
		{
			return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		}

		/// <summary>Runs frames until the condition holds; fails the test past the time limit.</summary>
		public static void Until(Func<bool> a_condition, float a_seconds = 30, string a_what = null)
		{
			Assert.True(EngineHost.RunUntil(a_condition, a_seconds), "timed out waiting for " + (a_what ?? "the condition"));
		}
	}
}
