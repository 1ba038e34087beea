/*
 * Settings screen that can also show or hide its sign-in button.
 */
using UnityEngine;

public class UIScreenSettings : UIScreen
{
    public GameObject signInButton;

    public void ShowSignInButton(bool show)
    {
        signInButton.SetActive(show);
    }
}
