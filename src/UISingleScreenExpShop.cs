/*
 * Experience shop panel; ReinitializePanel writes the current level into the scene's first such
 * panel.
 */
using Stores;
using UnityEngine.UI;

public class UISingleScreenExpShop : UISingleScreenBase
{
    public Text levelText;

    public static void ReinitializePanel()
    {
        FindObjectOfType<UISingleScreenExpShop>().levelText.text = ExperienceVisualizer.GetLevel(CrystalsManager.GetExperienceCount()).ToString();
    }
}
