using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The player's profile: named int properties kept in a text file (a "key=value" line each)
    /// under Application.persistentDataPath. Changes reach the file on saveProfile.
    /// </summary>
    public static class CProfileManager
    {
        const string FILE_NAME = "profile.txt";

        static Dictionary<string, int> properties;
        static string loaded_path;

        static string path
        {
            get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
        }

        /// <summary>
        /// Reads the file on first use (and again when the data folder changes). A new profile
        /// starts with hints on, full sound volume and normal difficulty.
        /// </summary>
        static Dictionary<string, int> getProperties()
        {
            if (properties != null && loaded_path == path)
                return properties;
            loaded_path = path;
            properties = new Dictionary<string, int>();
            if (!File.Exists(loaded_path))
            {
                properties["isShowHint"] = 1;
                properties["sound_volume"] = 100;
                properties["difficulty"] = (int)DIFFICULTY_NAMES.NORMAL;
                return properties;
            }
            foreach (string line in File.ReadAllLines(loaded_path))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                    properties[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
            }
            return properties;
        }

        /// <summary>
        /// 0 when the property was never set.
        /// </summary>
        public static int getProperty(string name)
        {
            int value;
            return getProperties().TryGetValue(name, out value) ? value : 0;
        }

        public static void setProperty(string name, int value)
        {
            getProperties()[name] = value;
        }

        public static void saveProfile()
        {
            List<string> lines = new List<string>();
            foreach (var item in getProperties())
                lines.Add(item.Key + "=" + item.Value);
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// True once the profile has been saved to its file.
        /// </summary>
        public static bool isExist()
        {
            return File.Exists(path);
        }

        public static DIFFICULTY_NAMES Difficulty
        {
            get { return (DIFFICULTY_NAMES)getProperty("difficulty"); }
        }
    }
}
