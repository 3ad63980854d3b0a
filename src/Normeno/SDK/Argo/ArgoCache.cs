/*
 * Holds string values keyed by enum in memory and mirrors the data dictionary to a text file in an
 * Argo folder under Unity's persistent data path. The constructor loads that file when HasCache
 * finds it, and each Save rewrites the whole file. A value's line position is what ties it back to
 * its key on load. Session values stay in memory only and are never written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

namespace Normeno.SDK.Argo {
	public class ArgoCache {

		public enum KEYS {
			userToken
		};

		public enum SESSION {
			facebookToken
		};

		private const string FOLDER_NAME = "Argo";
		private const string FILE_NAME = "argo.cache";
		private static string PATH = Application.persistentDataPath;

		public Dictionary<KEYS, string> data { get; private set; }
		public Dictionary<SESSION, string> session { get; private set; }

		public ArgoCache() {
			data = new Dictionary<KEYS, string> ();
			session = new Dictionary<SESSION, string> ();

			if (HasCache)
				Load ();
		}

		public bool HasCache {
			get {
				// Reading this property creates the folder if it is missing. Any file whose path
				// contains the file name matches, so a name like argo.cache.old counts too.
				if (!Directory.Exists (GetPath ()))
					Directory.CreateDirectory (GetPath ());
				return Array.Exists<string>(Directory.GetFiles (GetPath ()), (a_filePath) => a_filePath.IndexOf(FILE_NAME, StringComparison.Ordinal) != -1);
			}
		}

		public string Get(KEYS key) {
			return data.ContainsKey (key) ? data [key] : null;
		}

		public void Save(Dictionary<KEYS, string> _data) {
			MergeData (_data);
			Sync ();
		}

		public void Save(KEYS key, string value) {
			data [key] = value;
			Sync ();
		}

		public void AddToSession(SESSION sessionKey, string value) {
			session [sessionKey] = value;
		}

		public void EndSession() {
		}

		public void Wipe() {
			File.Delete (GetFilePath ());
			data = new Dictionary<KEYS, string> ();
		}

		// disk save
		private void Sync() {
			// CreateText truncates the file. Line i holds the value for the key whose enum value
			// is i, the same order Load reads back.
			using (StreamWriter sw = File.CreateText(GetFilePath())) {
				for (int i = 0; i < data.Count; i++) {
					sw.WriteLine (data[(KEYS)i]);
				}
			}
		}

		private void Encrypt() {
            // Writes a count, then each value length-prefixed by BinaryWriter, with null stored as
            // empty.
            FileStream file = File.Open (GetFilePath (), FileMode.Create);
            BinaryWriter writer = new BinaryWriter (file);

            string[] values = data.Values.ToArray();
            writer.Write(values.Length);
            foreach (string value in values)
                writer.Write(value ?? string.Empty);
            writer.Flush();
            file.Close();
		}

		private void Decrypt(Action<string[]> onSuccess) {
            if (onSuccess != null) {
                onSuccess(File.ReadAllLines(GetFilePath ()));
                return;
            }
		}

        private void Load() {
			Decrypt ((entries) => {
				for (int i = 0; i < entries.Length; i++) {
					data [(KEYS)i] = entries [i];
				}
			} );
		}

		private void MergeData(Dictionary<KEYS, string> newData) {
			foreach (KeyValuePair<KEYS, string> entry in newData) {
				data [entry.Key] = entry.Value;
			}
		}

		private string GetPath() {
			return string.Format ("{0}/{1}", PATH, FOLDER_NAME);
		}

		private string GetFilePath() {
			return string.Format ("{0}/{1}", GetPath (), FILE_NAME);
		}
	}
}
