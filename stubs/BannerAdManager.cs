// Stand-in for the banner ad manager of the ad plug-in: keeps only whether banners are wanted.
using UnityEngine;

public class BannerAdManager : MonoBehaviour
{
    public static BannerAdManager instance = null;
    public bool isShowingBannerAds;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
