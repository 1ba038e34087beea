// Stand-in for the Smart Localization plug-in: the values come from the game's language file, Language.txt (key=value lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SmartLocalization;

public class LanguageManager
{
    public static readonly LanguageManager Instance = new LanguageManager();
    readonly Dictionary<string, string> values = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Language.txt"))
        .Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);

    // Null for an unknown key.
    public string GetTextValue(string key) => values.GetValueOrDefault(key);
}
