/*
 * Runs the launch screen. Start keeps the screen awake, caps the frame rate at 60 and starts a
 * coroutine that polls remote config once a second. Depending on the config and the launch count,
 * the coroutine either shows an interstitial ad or loads MainScene, which it also does when it
 * gives up waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{

    public Image splashCanvas;
    public Text loadingText;
    public GameObject adViewBlackPanel;

    /// <summary>
    /// Counts polls; setting it to 100 ends the loop at once, and otherwise the loop stops after 12
    /// one-second waits.
    /// </summary>
    private int i = 0;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadMainScene());

        // don't lock device when user is not playing
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
    }

    IEnumerator LoadMainScene()
    {
        bool isAdShown = false;
        while (i < 12)
        {
            yield return new WaitForSeconds(1f);

            i++;
            if (FirebaseRemoteConfigManager.instance.isRemoteConfigReadyToAccess)
            {
                if (FirebaseRemoteConfigManager.instance.GetRemoteConfigIntVal(FirebaseRemoteConfigManager.ENABLE_AD_ON_LAUNCH) == 1)
                {
                    if (FirebaseRemoteConfigManager.instance.GetRemoteConfigIntVal(FirebaseRemoteConfigManager.LAUNCH_AD_ENABLE_FROM_LAUNCH_NUMBER) <=
                                GeneralManager.instance.GetLaunchNumber())
                    {
                        // When the ad is wanted but not loaded yet, i is left unchanged, so
                        // polling goes on until the ad loads or all 12 attempts pass.
                        if (AdMob.instance.IsLoaded())
                        {
                            adViewBlackPanel.SetActive(true);
                            StartCoroutine(ShowAd());

                            isAdShown = true;
                            i = 100;
                        }

                    }
                    else
                    {
                        i = 100;
                    }
                }
                else
                {
                    i = 100;
                }

            }

        }

        // Once an ad is shown, the scene is not loaded here.
        if (!isAdShown)
            Application.LoadLevel("MainScene");
    }

    IEnumerator ShowAd()
    {
        yield return new WaitForSeconds(0.5f);
        AdMob.instance.ShowInterstitial();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
