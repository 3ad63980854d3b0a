using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxvoVia.PopupManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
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

		public static IEnumerable<Transform> Tree(Transform a_parent)
		{
			yield return a_parent;
			for (int i = 0; i < a_parent.childCount; i++)
				foreach (Transform t in Tree(a_parent.GetChild(i))) yield return t;
		}

		public static Transform Find(Transform a_parent, string a_name) { return Tree(a_parent).FirstOrDefault(t => t.name == a_name); }

		public static string Label(Component a_button)
		{
			return a_button.GetComponentInChildren<TextMeshProUGUI>()?.text ?? a_button.GetComponentInChildren<Text>()?.text;
		}

		/// Clicks the active button of that name or label, as the example's "click" does, and runs a frame.
		public static void Click(GameObject a_root, string a_nameOrLabel)
		{
			Tree(a_root.transform).Select(t => t.GetComponent<Button>())
				.First(b => b != null && b.isActiveAndEnabled && (b.name == a_nameOrLabel || Label(b) == a_nameOrLabel)).OnPointerClick();
			EngineHost.RunFrame();
		}

		/// The title of the shown pop-up, or null.
		public static string Shown()
		{
			PopUpDressing shown = PopUpManager.Instance.GetComponentInChildren<PopUpDressing>();
			return shown == null ? null : Find(shown.transform, "Title")?.GetComponent<TextMeshProUGUI>().text;
		}
	}
}
