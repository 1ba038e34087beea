// Stand-ins for the Google Play services: the sign-in and leaderboard (Social) and the saved games (the cloud).
using System;
using System.IO;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated;

        // Succeeds only when SOCIAL_USER names the device's account.
        public void Authenticate(Action<bool> callback)
        {
            authenticated = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SOCIAL_USER"));
            callback(authenticated);
        }
    }

    public class SocialPlatform
    {
        public LocalUser localUser = Social.localUser;
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly SocialPlatform Active = new SocialPlatform();

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard shown to " + Environment.GetEnvironmentVariable("SOCIAL_USER"));
        }
    }
}

namespace GooglePlayGames
{
    // The signed-in player's cloud save: CloudSave.txt beside the program.
    public static class SavedGame
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "CloudSave.txt");

        public static void Write(string data)
        {
            File.WriteAllText(file, data);
        }

        public static string Read()
        {
            return File.ReadAllText(file);
        }
    }
}
