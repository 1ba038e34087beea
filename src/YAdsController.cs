using UnityEngine;

public class YAdsController : MonoBehaviour
{
    // On Android this is a toast; on this platform it goes to the log.
    public static void ShowToast1(string text)
    {
        Debug.Log("Toast: " + text);
    }
}
