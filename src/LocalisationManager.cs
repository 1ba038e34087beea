using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public static class LocalisationManager
{
    public static void Initialise()
    {
        Localise(Object.FindObjectsOfType<Text>());
    }

    public static void Initialise(GameObject root)
    {
        Localise(root.transform.GetComponentsInChildren<Text>());
    }

    // A text whose object name is a key of the language file gets its value.
    static void Localise(Text[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            string value = LanguageManager.Instance.GetTextValue(texts[i].name);
            if (value != null) texts[i].text = value;
        }
    }
}
