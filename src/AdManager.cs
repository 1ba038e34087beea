using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static event Action onVideoAdShowFinished;

    // The ads SDK calls this by message when a rewarded video was watched to its end.
    void OnRewardedVideoFinished()
    {
        onVideoAdShowFinished?.Invoke();
    }
}
