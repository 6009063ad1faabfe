using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The game's texts by key, from the strings table of the current language: the file
    /// Strings/&lt;language&gt;.txt beside the game, a "key=text" line each. In a text, #p marks the
    /// place of getTextWithParameter's value.
    /// </summary>
    public class TextReplaceController : MonoBehaviour
    {
        public static TextReplaceController instance { get; private set; }

        static Dictionary<string, string> strings;
        static string strings_language;

        public static string language
        {
            get { return GameController.language; }
        }

        /// <summary>
        /// The first controller stays while it lives, so a copy in a later scene does not replace
        /// one that is kept across loads.
        /// </summary>
        void Awake()
        {
            if (!instance)
                instance = this;
        }

        /// <summary>
        /// The key itself when the table has no such key. The table is read on first use and
        /// again when the language changes.
        /// </summary>
        public static string getTextByKey(string key)
        {
            if (strings == null || strings_language != language)
            {
                strings_language = language;
                strings = new Dictionary<string, string>();
                string file = Path.Combine(AppContext.BaseDirectory, "Strings", language + ".txt");
                foreach (string line in File.ReadAllLines(file))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        strings[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            string text;
            return strings.TryGetValue(key, out text) ? text : key;
        }

        public static string getTextWithParameter<T>(string key, T value)
        {
            return getTextByKey(key).Replace("#p", value.ToString());
        }
    }
}
