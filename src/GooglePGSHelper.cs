/*
 * Signs the player in and carries out leaderboard and cloud save requests made while signed out.
 * Initialise starts authentication; the callback shows the sign-in button of the scene's first
 * UIManager only when it fails, and on success clears each pending flag before acting on it.
 * CloudSynchronise writes the current counts, or loads them, applying the crystal difference
 * through ChangeCrystalsCount so the count is saved and its event fires.
 */
using GooglePlayGames;
using Stores;
using UnityEngine;

public static class GooglePGSHelper
{
    // Carried out at the next sign-in that succeeds.
    public static bool ShowLeaderboardAfterLogin;
    public static bool SaveAfterLogin;

    public static void Initialise()
    {
        Social.localUser.Authenticate(OnAuthenticated);
    }

    static void OnAuthenticated(bool success)
    {
        Object.FindObjectOfType<UIManager>().ShowSignInButton(!success);
        if (!success) return;
        if (ShowLeaderboardAfterLogin)
        {
            ShowLeaderboardAfterLogin = false;
            Social.ShowLeaderboardUI();
        }
        if (SaveAfterLogin)
        {
            SaveAfterLogin = false;
            CloudSynchronise(false);
        }
    }

    // The cloud save holds "crystals,experience".
    public static void CloudSynchronise(bool load)
    {
        if (load)
        {
            string[] counts = SavedGame.Read().Split(',');
            CrystalsManager.ChangeCrystalsCount(int.Parse(counts[0]) - CrystalsManager.GetCrystalsCount());
            CrystalsManager.SetExperienceCount(int.Parse(counts[1]), true);
        }
        else
        {
            SavedGame.Write(CrystalsManager.GetCrystalsCount() + "," + CrystalsManager.GetExperienceCount());
        }
    }
}
