using System.IO;
using UnityEngine;

namespace PriraRen.Skeleton.Argo
{
    /// <summary>
    /// Tells whether identity caches may be left from an earlier install: true while the device
    /// holds no local game data (no DataFactory file) yet.
    /// </summary>
    public static class ArgoRedundantDataCheck
    {
        public static bool ShouldClearCache { get; private set; }

        public static void CheckForRedundantData()
        {
            string path = Application.persistentDataPath;
            ShouldClearCache = !Directory.Exists(path) || Directory.GetFiles(path, "*.json").Length == 0;
        }
    }
}
