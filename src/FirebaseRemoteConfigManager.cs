/*
 * Wraps Firebase Remote Config in a scene singleton that other components query by key. Start
 * installs local defaults, raises isRemoteConfigReadyToAccess and asks the server for fresh
 * values. FetchComplete activates the fetched values only after a successful fetch. Until then
 * every getter returns the defaults, so callers can read at once but may see the values change
 * later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Firebase;
using Firebase.RemoteConfig;
using UnityEngine.UI;

public class FirebaseRemoteConfigManager : MonoBehaviour
{
	public static FirebaseRemoteConfigManager instance = null;
	[HideInInspector]
    public bool isRemoteConfigReadyToAccess;

    Vector2 controlsScrollViewVector = Vector2.zero;
    Vector2 scrollViewVector = Vector2.zero;
    bool UIEnabled = true;
    private bool isInit;
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    string logText = "";
    const int kMaxLogSize = 16382;


    public const string ENABLE_BANNER_ADS = "Enable_BannerAds";
    public const string PRIVACY_POLICY_LINK = "PrivacyPolicyLink";
    public const string MORE_GAMES_LINK = "MoreGamesLink";
    public const string RATE_US_TEXT = "RateUsText";
    public const string SECONDS_INTERVAL_IN_2_ADS = "SecondsIntervalIn2Ads";
    public const string ENABLE_AD_ON_LAUNCH = "EnableAdOnLaunch";
    public const string LAUNCH_AD_ENABLE_FROM_LAUNCH_NUMBER = "LaunchAdEnableFromLaunchNumber";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every default is a string, numbers included. GetRemoteConfigIntVal parses them, so a server
    /// value for a numeric key must also be a whole-number string.
    /// </summary>
    void SetDefaultValues()
    {
        Dictionary<string, System.Object> defaults = new Dictionary<string, System.Object>();
        // These are the values that are used if we haven't fetched data from the
        // server
        // yet, or if we ask for values that the server doesn't have:
        defaults.Add(ENABLE_BANNER_ADS, "1");
        defaults.Add(PRIVACY_POLICY_LINK, "https://sites.google.com/site/zenlato/privacypolicy");
        defaults.Add(MORE_GAMES_LINK, "https://play.google.com/store/apps/developer?id=ZenlaTo&hl=en");
        defaults.Add(RATE_US_TEXT, "If liked, Please rate us with nice review.");
        defaults.Add(SECONDS_INTERVAL_IN_2_ADS, "30");
        defaults.Add(ENABLE_AD_ON_LAUNCH, "1");
        defaults.Add(LAUNCH_AD_ENABLE_FROM_LAUNCH_NUMBER, "3");

        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    // Use this for initialization
    void Start()
    {
        InitializeFirebase();
    }

    public void InitializeFirebase()
    {
        Debug.LogError("InitializeFirebase");
        SetDefaultValues();
        // The flag is raised before the fetch finishes, because reads are answered from the
        // defaults in the meantime.
        isRemoteConfigReadyToAccess = true;
        FetchData();
    }



    public string GetRemoteConfigStringVal(string keyString)
    {
        return FirebaseRemoteConfig.GetValue(keyString).StringValue;
    }

    public int GetRemoteConfigIntVal(string keyString)
    {
        // int.Parse throws FormatException on non-numeric text. For example, "30" becomes 30.
        return int.Parse(FirebaseRemoteConfig.GetValue(keyString).StringValue);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FetchData()
    {
        Debug.LogError("Fetching data...");
        // A zero cache expiration makes each call go to the server instead of reusing a recent
        // fetch, though the server may throttle it.
        System.Threading.Tasks.Task fetchTask =
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        // ContinueWith without options runs FetchComplete after the task ends in any state,
        // including fault or cancellation.
        fetchTask.ContinueWith(FetchComplete);
    }

    void FetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            Debug.LogError("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.LogError("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.LogError("Fetch completed successfully!");
        }

        // The outcome is read from Info, not from the task. Activation therefore depends on
        // LastFetchStatus even when the task branch above logged an error.
        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Activation puts the fetched values in place for later GetValue calls. Without
                // it, the getters keep returning the defaults or the values activated earlier.
                FirebaseRemoteConfig.ActivateFetched();
                break;
            case LastFetchStatus.Failure:
                // Failure reasons other than the two handled here are not logged.
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        Debug.LogError("Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        Debug.LogError("Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }
                break;
            case LastFetchStatus.Pending:
                DebugLog("Latest Fetch call still pending.");
                break;
        }
    }

    public void DebugLog(string s)
    {
        Debug.Log("Log:" + s);
    }


}
