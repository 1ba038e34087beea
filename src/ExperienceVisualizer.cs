/// <summary>
/// Maps experience to a level by counting the thresholds reached: 300 gives 3, 4500 or more gives
/// 10, a negative amount gives 0.
/// </summary>
public static class ExperienceVisualizer
{
    // The experience that each level starts at, level 1 first.
    static readonly int[] levelExperience = { 0, 100, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500 };

    public static int GetMaxExpCount()
    {
        return levelExperience[levelExperience.Length - 1];
    }

    public static int GetLevel(int experience)
    {
        int level = 0;
        for (int i = 0; i < levelExperience.Length; i++)
        {
            if (experience >= levelExperience[i]) level = i + 1;
        }
        return level;
    }
}
