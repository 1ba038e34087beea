/*
 * Keeps crystal and experience counts in static fields that Initialise loads from the PlayerPrefs
 * keys Crystals and Experience, so it must run to pick up stored values. A crystal change is
 * stored, saved to disk and then raised with the signed delta, not the total. Experience is
 * replaced, not added, and saved to disk only when asked.
 */
using System;
using UnityEngine;

namespace Stores
{
    public static class CrystalsManager
    {
        public static event Action<int> OnChangeCrystalsCount;

        static int crystals;
        static int experience;

        public static void Initialise()
        {
            crystals = PlayerPrefs.GetInt("Crystals");
            experience = PlayerPrefs.GetInt("Experience");
        }

        public static int GetCrystalsCount()
        {
            return crystals;
        }

        public static int GetExperienceCount()
        {
            return experience;
        }

        public static void ChangeCrystalsCount(int change)
        {
            crystals += change;
            PlayerPrefs.SetInt("Crystals", crystals);
            PlayerPrefs.Save();
            OnChangeCrystalsCount?.Invoke(change);
        }

        public static void SetExperienceCount(int count, bool save)
        {
            experience = count;
            PlayerPrefs.SetInt("Experience", count);
            if (save) PlayerPrefs.Save();
        }
    }
}
