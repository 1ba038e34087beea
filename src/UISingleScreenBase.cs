/*
 * Panel that opens and closes by switching its object and adding or removing itself in the nearest
 * parent UIManager's singleScreens, so that list keeps opening order.
 */
using UnityEngine;

public class UISingleScreenBase : MonoBehaviour
{
    public bool ScreenActivated
    {
        get { return gameObject.activeSelf; }
    }

    public void Localize()
    {
        LocalisationManager.Initialise(gameObject);
    }

    public void ActivateScreen()
    {
        gameObject.SetActive(true);
        GetComponentInParent<UIManager>().singleScreens.Add(this);
    }

    public void DeactivateScreen()
    {
        gameObject.SetActive(false);
        GetComponentInParent<UIManager>().singleScreens.Remove(this);
    }
}
