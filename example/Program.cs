using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using IxvoVia.DeepLinking;
using IxvoVia.PopupManager;
using PriraRen.Skeleton.Argo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// The host: builds the scene named on the command line, runs its frames in real time (about 60 a
	/// second) and hands it the lines typed on standard input:
	///   link key=value [key=value ...]   a deep link (NotificationActionManager, DYNAMIC_LINK)
	///   key KeyCode                      a key press for the next frame
	///   click name-or-label              a click on an active button
	///   quit                             (end of input quits too)
	/// It shows the texts of the open pop-up, panels and tabs, the active buttons and the Argo connection state when they change.
	public static class Program
	{
		static readonly ConcurrentQueue<string> s_input = new ConcurrentQueue<string>();

		public static int Main(string[] args)
		{
			if (args.Length != 1 || !Scenes.Names.Contains(args[0]))
			{
				Console.Error.WriteLine("usage: Example <" + string.Join("|", Scenes.Names) + ">   (input lines: link k=v | key K | click name | quit)");
				return 2;
			}
			Console.WriteLine("[host] scene " + args[0] + ", version " + EngineHost.AppVersion + ", platform " + EngineHost.Platform
				+ ", data " + EngineHost.DataPath + ", hosts " + EngineHost.Hosts);
			GameObject root = Scenes.Build(args[0]);

			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) s_input.Enqueue(line);
				s_input.Enqueue("quit");
			}) { IsBackground = true };
			reader.Start();

			const double frame = 1.0 / 60.0;
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			string shown = "", buttons = "", state = "";
			while (true)
			{
				while (s_input.TryDequeue(out string line))
					if (!Handle(root, line.Trim())) return 0;
				double now = clock.Elapsed.TotalSeconds;
				EngineHost.RunFrame((float)(now - last));
				last = now;
				Watch(ref shown, "[screen] ", ScreenText());
				Watch(ref buttons, "[screen] buttons: ", string.Join(" | ", Buttons(root).Select(b =>
					(string.IsNullOrEmpty(Label(b.gameObject)) ? b.name : Label(b.gameObject)) + (b.interactable ? "" : " (off)"))));
				Watch(ref state, "[host] Argo connection: ", ArgoManager.Instance != null ? ArgoManager.Instance.CurrentConnectionState.ToString() : "");
				double rest = frame - (clock.Elapsed.TotalSeconds - now);
				if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
			}
		}

		static bool Handle(GameObject root, string line)
		{
			if (line.Length == 0) return true;
			Console.WriteLine("[host] > " + line);
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "quit":
					return false;
				case "link":
					var data = new Dictionary<string, string>();
					foreach (string pair in arg.Split(new[] { ' ', '&' }, StringSplitOptions.RemoveEmptyEntries))
					{
						int eq = pair.IndexOf('=');
						data[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
					}
					var notifications = UnityEngine.Object.FindObjectOfType<NotificationActionManager>();
					if (notifications == null) Console.WriteLine("[host] this scene takes no links");
					else notifications.ReceiveNotificationData(data, NotificationType.DYNAMIC_LINK);
					break;
				case "key":
					if (Enum.TryParse(arg, true, out KeyCode key)) EngineHost.PressKey(key);
					else Console.WriteLine("[host] unknown key '" + arg + "'");
					break;
				case "click":
					Button button = Buttons(root).FirstOrDefault(b => b.name == arg) ?? Buttons(root).FirstOrDefault(b => Label(b.gameObject) == arg);
					if (button == null) Console.WriteLine("[host] no active button '" + arg + "'");
					else button.OnPointerClick();
					break;
				default:
					Console.WriteLine("[host] commands: link k=v | key K | click name-or-label | quit");
					break;
			}
			return true;
		}

		static IEnumerable<Transform> Tree(Transform t)
		{
			yield return t;
			for (int i = 0; i < t.childCount; i++)
				foreach (Transform c in Tree(t.GetChild(i))) yield return c;
		}

		static IEnumerable<Button> Buttons(GameObject root)
		{
			return Tree(root.transform).Where(t => t.gameObject.activeInHierarchy).Select(t => t.GetComponent<Button>()).Where(b => b != null);
		}

		static string Label(GameObject go)
		{
			TextMeshProUGUI tmp = go.GetComponentInChildren<TextMeshProUGUI>();
			if (tmp != null) return tmp.text;
			Text text = go.GetComponentInChildren<Text>();
			return text != null ? text.text : null;
		}

		/// The texts of the shown pop-up and of the open panels and tabs, in scene order.
		static string ScreenText()
		{
			var sb = new StringBuilder();
			if (PopUpManager.Instance) Collect(PopUpManager.Instance.transform, false, sb);
			if (UIManager.Instance) Collect(UIManager.Instance.transform, false, sb);
			return sb.ToString();
		}

		static void Collect(Transform t, bool shown, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy) return;
			if (t.GetComponent<PopUpDressing>() != null || t.GetComponent<PanelBase>() != null || t.GetComponent<TabsBase>() != null)
			{
				sb.Append(sb.Length > 0 ? " || " : "").Append(t.name).Append(':');
				shown = true;
			}
			string text = t.GetComponent<TextMeshProUGUI>()?.text ?? t.GetComponent<Text>()?.text;
			if (shown && !string.IsNullOrEmpty(text)) sb.Append(" [").Append(t.name).Append("] ").Append(text);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), shown, sb);
		}

		static void Watch(ref string last, string prefix, string now)
		{
			if (now == last) return;
			last = now;
			Console.WriteLine(prefix + (now.Length > 0 ? now : "(none)"));
		}
	}
}
