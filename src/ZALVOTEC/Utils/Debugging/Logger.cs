/*
 * Routes tagged messages to Unity's Debug.Log, LogWarning or LogError, filtered against one static
 * threshold shared by every caller.
 */
using System;
using UnityEngine;

namespace ZALVOTEC.Utils.Debugging {
	public class Logger
	{
		public enum LogLevel
		{
			NONE,
			ERRORS,
			LOG,
			FLOW,
			VERBOSE,
			INTERNAL_FLOW,
			INTERNAL,
			ALL
		}

		// should be accessible in all files using Logger
		public static LogLevel logLevel = LogLevel.VERBOSE;

		public Logger ()
		{
		}

		public static void Log(string info, object message, LogLevel _logLevel = LogLevel.LOG) {
			DoLog (Debug.Log, info, message, _logLevel);
		}

		public static void Warning(string info, object message, LogLevel _logLevel = LogLevel.LOG) {
			DoLog (Debug.LogWarning, info, message, _logLevel);
		}

		public static void Error(string info, object message, LogLevel _logLevel = LogLevel.LOG) {
			DoLog (Debug.LogError, info, message, _logLevel);
		}

		private static void DoLog(Action<object> method, string info, object message, LogLevel _logLevel) {

			// NONE turns off every call, even ones tagged NONE, which the level test below would
			// otherwise let through.
			if (logLevel == LogLevel.NONE)
				return;
			
			// A message passes when its level is at or below the threshold: with VERBOSE set, LOG
			// passes and INTERNAL does not. Null prints as the word null, and the info tag follows
			// on the next line.
			if (_logLevel <= logLevel) {

				string messageStr = message == null ? "null" : message.ToString ();
				method (string.Format ("{0}\n{1}", messageStr, info));
			}
		}
	}

}
