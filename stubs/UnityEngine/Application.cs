// Stand-in of the Unity engine for this project: Application. Not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool runInBackground { get; set; }

        /// <summary>UNITY_PERSISTENT_DATA_PATH when set, else a folder under the system temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity_persistent_data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
