using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>Collects what the engine stand-in logs, with its level.</summary>
	public class Logs
	{
		public readonly List<string> Lines = new List<string>();

		public Logs()
		{
			// The handler can run on other threads, so every read and write of Lines takes its
			// lock.
			Application.logMessageReceived += (a_message, a_stack, a_type) => { lock (Lines) Lines.Add(a_type + ": " + a_message); };
		}

		public bool Has(string a_text)
		{
			lock (Lines) return Lines.Any(l => l.Contains(a_text));
		}
	}
}
