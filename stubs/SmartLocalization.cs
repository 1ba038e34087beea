// Stand-in for the Smart Localization plug-in: the values come from the game's language file, Language.txt (key=value lines).
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        public static readonly LanguageManager Instance = new LanguageManager();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        LanguageManager()
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Language.txt"));
            for (int i = 0; i < lines.Length; i++)
            {
                string[] pair = lines[i].Split('=', 2);
                values[pair[0]] = pair[1];
            }
        }

        // Null for an unknown key.
        public string GetTextValue(string key)
        {
            return values.GetValueOrDefault(key);
        }
    }
}
