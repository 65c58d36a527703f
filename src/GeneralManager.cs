using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Made in the splash scene and kept across scene loads: the chosen game mode, the cash balance,
/// the launch count, the interstitial timing and sharing.
/// </summary>
public class GeneralManager : MonoBehaviour
{
    public static GeneralManager instance = null;

    public enum GameMode
    {
        GAMEMODE_ENDLESS,
        GAMEMODE_CHALLENGES,
        GAMEMODE_MISSIONS,
        GAMEMODE_MULTIPLAYER
    }

    [HideInInspector]
    public GameMode currentGameMode = GameMode.GAMEMODE_ENDLESS;
    /// <summary>
    /// Seconds since the last interstitial (or since launch); the result screens compare it with
    /// the remote-config interval.
    /// </summary>
    [HideInInspector]
    public float lastAdTime = 0;

    /// <summary>
    /// Awake runs once per start, so the launch count grows by one each time the game starts.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        PlayerPrefs.SetInt("LaunchNumber", GetLaunchNumber() + 1);
    }

    public int GetLaunchNumber()
    {
        return PlayerPrefs.GetInt("LaunchNumber", 0);
    }

    public int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }

    public void SetTotalCash(int cash)
    {
        PlayerPrefs.SetInt("TotalCash", cash);
    }

    public bool IsInternetConnectionAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool IsInterstitialAdLoaded()
    {
        return AdMob.instance.IsLoaded() || MyCustomAdManager.instance.IsMyAdReady();
    }

    /// <summary>
    /// AdMob's ad when one is loaded, else the game's own cross-promotion ad. The background music
    /// stays muted until ShowNextStateAfterAd.
    /// </summary>
    public void ShowInterstitial()
    {
        if (AdMob.instance.IsLoaded())
        {
            AdMob.instance.ShowInterstitial();
        }
        else
        {
            MyCustomAdManager.instance.ShowMyAd();
        }
        lastAdTime = 0;
        SoundManager.instance.MuteBGSounds();
    }

    public void ShowNextStateAfterAd()
    {
        SoundManager.instance.UnMuteBGSounds();
    }

    /// <summary>
    /// Shares the store page with the text; the flags tell which result screen shared.
    /// </summary>
    public void ShareOnFacebook(string text, bool isMission, bool isChallenge, bool isMultiplayer)
    {
        FB.ShareLink(new System.Uri("https://play.google.com/store/apps/details?id=" + Application.identifier), "Can you beat my score?", text);
        string screen = "GameOver";
        if (isMission)
        {
            screen = "MissionResult";
        }
        else if (isChallenge)
        {
            screen = "ChallengeResult";
        }
        else if (isMultiplayer)
        {
            screen = "GameOverMultiplayer";
        }
        GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", screen, string.Empty, 0);
    }

    /// <summary>
    /// The mission number starts at 1, so the missions completed are one fewer.
    /// </summary>
    public void PostCompletedMissionsCount()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse())
        {
            Social.ReportScore(MissionManager.instance.GetCurrentMissionNumber() - 1, GPGSIds.leaderboard_missions_completed, (bool success) => {});
        }
    }

    // Update is called once per frame
    void Update()
    {
        lastAdTime += Time.deltaTime;
    }
}
