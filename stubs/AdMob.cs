// Stand-in for the AdMob ad plug-in: no ad is loaded unless a test sets the loaded flags; showing only logs.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public enum REWARD_TYPE { SKIP_CHALLENGE, SKIP_MISSION }

    public static AdMob instance = null;

    /// <summary>Both false: only a test sets them.</summary>
    public bool interstitialLoaded, rewardedVideoLoaded;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool IsLoaded() { return interstitialLoaded; }
    public bool IsRewardedVideoLoaded() { return rewardedVideoLoaded; }

    public void ShowInterstitial() { Debug.Log("AdMob: interstitial shown"); }
    public void ShowRewardBasedVideo(REWARD_TYPE type) { Debug.Log("AdMob: rewarded video shown for " + type); }
}
