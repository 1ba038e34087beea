/*
 * Tags a full-screen menu object with the type ChangeMode selects by.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
    public enum UIScreenType
    {
        MenuMainUI,
        MenuSettingsUI,
        MenuLoginUI
    }

    public UIScreenType screenType;
}
