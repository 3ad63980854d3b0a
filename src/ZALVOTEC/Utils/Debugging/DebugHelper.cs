/*
 * Static helpers that print to the Unity console: a dictionary as key:value lines, or a message at
 * one of three levels.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZALVOTEC.Utils.Debugging {
	public class DebugHelper
	{
		public enum LOG_LEVEL {
			LOG,
			WARNING,
			ERROR
		}

		public DebugHelper ()
		{
		}

		public static void DebugDict<T,TT> (Dictionary<T,TT> dict)
		{
			Debug.Log (getDictStr (dict));
		}
		
		private static string getDictStr<T,TT> (Dictionary<T,TT> dict)
		{
			List<string> arr = new List<string> ();
			foreach(KeyValuePair<T,TT> entry in dict) {
				arr.Add (string.Format ("{0}:{1}", entry.Key, entry.Value));
			}
			return string.Join ("\n", arr.ToArray ());
		}

		/// <summary>
		/// Picks the Unity Debug call for the level. An integer cast to LOG_LEVEL outside the three
		/// names matches no case and prints nothing.
		/// </summary>
		public static void Log (object message, LOG_LEVEL level = LOG_LEVEL.LOG)
		{
			switch (level) {
			case LOG_LEVEL.LOG:
				Debug.Log (message);
				break;
			case LOG_LEVEL.WARNING:
				Debug.LogWarning (message);
				break;
			case LOG_LEVEL.ERROR:
				Debug.LogError (message);
				break;
			}

		}
	}
}
