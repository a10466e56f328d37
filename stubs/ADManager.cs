// Stand-in for the ad service, which is not rebuilt: it shows no ad and logs each request.
using UnityEngine;

public static class ADManager
{
    public static void GameplayAd() => Debug.Log("ADManager.GameplayAd");
    public static void ShowInterstitial() => Debug.Log("ADManager.ShowInterstitial");
    public static void HideBannerTop_Left() => Debug.Log("ADManager.HideBannerTop_Left");
}
