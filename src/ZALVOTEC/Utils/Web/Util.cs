/*
 * String helpers for query strings and debug text: parse a query into a dictionary and turn
 * dictionaries back into text, with no percent-encoding or decoding anywhere.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZALVOTEC.Utils.Web {
	public class Util
	{
		public Util ()
		{
		}

		public static Dictionary<string, string> parseQueryString(string str) {
			Dictionary<string, string> parsedQuery = new Dictionary<string, string> ();
			string[] entries = str.Trim ().Split ('&');
			foreach (string entry in entries) {
				string[] split = entry.Trim ().Split ('=');
				// Only pairs with a non-empty value are kept, so a=1&b=&c gives just a:1. Text
				// after a second = is dropped, and a repeated key makes Add throw.
				if(split.Length > 1 && !string.IsNullOrEmpty(split[1])) parsedQuery.Add (split[0], split[1]);
			}
			return parsedQuery;
		}

		public static string stringifyQueryDict(Dictionary<string, string> queryStrDict) {

			List<string> queryEntries = new List<string> ();
			// Pairs come out in the dictionary's enumeration order, with no encoding.
			foreach (KeyValuePair<string, string> entry in queryStrDict)
				queryEntries.Add(string.Format("{0}={1}", entry.Key, entry.Value));

			return string.Join ("&", queryEntries.ToArray ());
		}

		public static string stringifyDict (Dictionary<string, string> dict)
		{
			string str = "{ ";

			List<string> entries = new List<string> ();
			foreach(KeyValuePair<string,string> kv in dict) {
				// Keys and values are wrapped in quotes as they are, with no escaping.
				entries.Add(string.Format("\"{0}\":\"{1}\"", kv.Key, kv.Value));
			}

			str += string.Join (", ", entries.ToArray());
			str += " }";
			return str;
		}
	}
}
