// Stand-in for the ad services: it shows no ad, and logs which ad the scripts asked for.
using UnityEngine;

public class AdManager
{
    /// <summary>Exists before any scene, as the ad services' own object does.</summary>
    public static readonly AdManager instence = new AdManager();

    public void InitialAds() => Debug.Log("Ads: InitialAds");
    public void ShowUnityAd() => Debug.Log("Ads: ShowUnityAd");
    public void ShowInterstitial() => Debug.Log("Ads: ShowInterstitial");
    public void ShowChartBoost() => Debug.Log("Ads: ShowChartBoost");
}
