using System;
using UnityEngine.Advertisements;

public static class Ads
{
    // the ad service's game id: none is set here, so no ad service is reached
    public static string gameId;

    public static void Initialize()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
            Advertisement.Initialize(gameId);
    }

    public static void Show(Action<ShowResult> callBack)
    {
        Advertisement.Show(AdsZone.video.ToString(), new ShowOptions { resultCallback = callBack });
    }
}
