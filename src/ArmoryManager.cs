using Stores;
using UnityEngine;
using UnityEngine.UI;

public class ArmoryManager : MonoBehaviour
{
    // The PlayerPrefs key prefixes of the unlocked items, one a kind.
    public const string plUnl = "plUnl";
    public const string drUnl = "drUnl";
    public const string wpUnl = "wpUnl";
    public const string mwUnl = "mwUnl";
    public const string mtUnl = "mtUnl";
    public const string peUnl = "peUnl";

    public Text levelText;

    public void ReselectItem()
    {
        levelText.text = ExperienceVisualizer.GetLevel(CrystalsManager.GetExperienceCount()).ToString();
    }
}
