// Stand-in for Google Play Games saved games: the signed-in player's cloud save is CloudSave.txt beside the program.
using System;
using System.IO;

namespace GooglePlayGames;

public static class SavedGame
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "CloudSave.txt");

    public static void Write(string data) => File.WriteAllText(file, data);
    public static string Read() => File.ReadAllText(file);
}
