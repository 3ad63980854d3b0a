// Stands in for the Bugsnag error-reporting component: it reports the exceptions the engine logs to the console.
using UnityEngine;

public class Bugsnag : MonoBehaviour
{
	public string BugsnagApiKey;
	public static string ReleaseStage;
	public static string AppVersion;

	void OnEnable() { Application.logMessageReceived += Report; }

	void OnDisable() { Application.logMessageReceived -= Report; }

	void Report(string condition, string stackTrace, LogType type)
	{
		// Without an API key nothing is sent.
		if (type != LogType.Exception || string.IsNullOrEmpty(BugsnagApiKey))
			return;
		System.Console.WriteLine("[Bugsnag] reported (stage " + ReleaseStage + ", version " + AppVersion + "): " + condition);
	}
}
