/*
 * Base for menu controllers: shows one full screen at a time and tracks open single-screen panels
 * in opening order. ChangeMode shows only screens of the given type and makes the last match
 * activeUiScreen; a type with no screen hides them all and leaves activeUiScreen unchanged. The
 * panels add and remove themselves, and CloseLastSingleScreen closes the newest. EscapeCooldownCor
 * keeps escapeCooldown true for 0.3 s of frame time when a subclass runs it as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIManager : MonoBehaviour
{
    public UIScreen[] uiScreens;
    public UIScreen.UIScreenType defaultScreen = UIScreen.UIScreenType.MenuMainUI;
    public List<UISingleScreenBase> singleScreens = new List<UISingleScreenBase>();
    public UIScreen activeUiScreen;

    protected bool escapeCooldown;
    protected AudioSource clickSource;

    public void ChangeMode(UIScreen.UIScreenType type)
    {
        for (int i = 0; i < uiScreens.Length; i++)
        {
            bool show = uiScreens[i].screenType == type;
            uiScreens[i].gameObject.SetActive(show);
            if (show) activeUiScreen = uiScreens[i];
        }
    }

    public void GoToDefaultScreen()
    {
        ChangeMode(defaultScreen);
    }

    public void CloseLastSingleScreen()
    {
        singleScreens[singleScreens.Count - 1].DeactivateScreen();
    }

    protected IEnumerator EscapeCooldownCor()
    {
        escapeCooldown = true;
        for (float time = 0; time < 0.3f; time += Time.deltaTime)
        {
            yield return null;
        }
        escapeCooldown = false;
    }

    protected virtual void FindComponents()
    {
        for (int i = 0; i < uiScreens.Length; i++)
        {
            if (uiScreens[i].gameObject.activeSelf) activeUiScreen = uiScreens[i];
        }
    }

    public abstract void ShowSignInButton(bool show);

    public abstract void ShowLeaderboard();
}
