/*
 * End-of-round screen for single-player endless play. On enable it derives strike rate and a score
 * from ScoreManager's session counts, adds the score to the stored TotalScore and the earned cash
 * to GeneralManager, updates the endless best, and reports runs to a Google Play Games leaderboard
 * when signed in. It also loads a cross-promotion image into a button. Play Again runs a coroutine
 * that may show an interstitial before switching to the loading panel. Sharing either sends a runs
 * message through GeneralManager or, in the coroutine variant, saves a screen capture as PNG and
 * passes it to an Android share intent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GameOverPanel : MonoBehaviour
{
    public GameObject loadingPanel;
    public GameObject gamePanel;
    public Text strikeRateText;
    public Text scoreText;//Strike Rate * Runs
    public Text totalScoreText;
    public Text levelRunsText;
    public Text totalRunsText;
    public Text totalCashText;
    public Text CashEarnedText;
    public GameObject Parent3DObject;
    public GameObject myGameButton;
    /// <summary>
    /// Fetched in OnEnable and used by MyGameClicked for its link, so it is set only after the
    /// panel has been enabled.
    /// </summary>
    AdItem adItem;
    bool isProcessing;
    // Use this for initialization
    void Start()
    {
    }
    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("GameOver");
        Parent3DObject.SetActive(false);
        // Strike rate is runs per 100 balls. For 15 runs off 10 balls it is (100 / 10) * 15 = 150.
        // With no ball played it is 0.
        float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100f / ScoreManager.instance.numOfBallPlayedinSession) * ScoreManager.instance.levelRuns;
        // The cast truncates toward zero, so a strike rate of 66.67 shows as 66.
        strikeRateText.text = "" + ((int)strikeRate);
        // Score multiplies strike rate by runs again: 15 runs off 10 balls gives 150 * 15 = 2250.
        int score= (int)(strikeRate * ScoreManager.instance.levelRuns);
        scoreText.text = "" + score;
        // Each OnEnable adds this round's score to the persisted TotalScore and then reads it back
        // for display.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + score);
        totalScoreText.text = "" + PlayerPrefs.GetInt("TotalScore", 0);
        levelRunsText.text = "" + ScoreManager.instance.levelRuns;
        // TotalRuns is only read here; this panel does not add levelRuns to it.
        totalRunsText.text = "" + PlayerPrefs.GetInt("TotalRuns", 0);
        // Cash is 1.1 per run, truncated: 15 runs gives 16 (16.5 cut) and 9 runs gives 9 (9.9
        // cut).
        int cashEarned = (int)(ScoreManager.instance.levelRuns * 1.1f);
        CashEarnedText.text = "Cash Earned:"+ cashEarned;
        GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + cashEarned);
        GameManager.instance.UpdateGamePlayCounter();
        if (ScoreManager.instance.levelRuns > PlayerPrefs.GetInt("EndlessModeBestRuns", 0))
        {
            PlayerPrefs.SetInt("EndlessModeBestRuns", ScoreManager.instance.levelRuns);

        }
        if (MultiplayerManager.instance.IsGPGSReadyToUse())
        {
            // A zero-run game is not reported, and the callback ignores whether the report
            // succeeded.
            if (ScoreManager.instance.levelRuns != 0)
            {
                Social.ReportScore(ScoreManager.instance.levelRuns, GPGSIds.leaderboard_most_runs_in_single_game, (bool success) => {});
                
            }
        }
        adItem = MyCrossPromotion.instance.GetInplayAdObject();
        // With no square image, the button keeps the sprite it already had.
        if (adItem.squareImage != null)
        {
            Sprite mySprite = Sprite.Create(adItem.squareImage, new Rect(0, 0, adItem.squareImage.width, adItem.squareImage.height), Vector2.zero);
            myGameButton.GetComponent<Image>().sprite = mySprite;
        }
    }
    public void MyGameClicked()
    {
        Application.OpenURL(adItem.clickLink);
        GoogleAnalyticsV4.instance.LogEvent("MyCrossPromotionPressed", "AdClicked", string.Empty, 0);
    }
    IEnumerator ShowAdAndThenLoading()
    {
        // An interstitial is shown only when lastAdTime has reached the remote-config interval and
        // an ad is loaded, followed by a 0.5 s pause before the panels switch.
        if ((GeneralManager.instance.lastAdTime >= FirebaseRemoteConfigManager.instance.GetRemoteConfigIntVal(FirebaseRemoteConfigManager.SECONDS_INTERVAL_IN_2_ADS)) && (GeneralManager.instance.IsInterstitialAdLoaded()))
        {
            GeneralManager.instance.ShowInterstitial();
            yield return new WaitForSeconds(0.5f);
        }
        DotsManager.instance.CheckRateUsLogic();
        GoogleAnalyticsV4.instance.LogEvent("GameOver", "PlayAgain", string.Empty, 0);

        // Deactivating this GameObject stops the coroutine only at its next resume. The steps
        // after it still run before the final yield.
        loadingPanel.SetActive(true);
        gameObject.SetActive(false);
        gamePanel.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
        yield return null;
    }
    public void ShowLoadningOnPlayAgain()
    {
        StartCoroutine(ShowAdAndThenLoading());
    }
    public void ShareScreenshot()
    {
         
        string shareText = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
        GeneralManager.instance.ShareOnFacebook(shareText, false, false, false);
        SoundManager.instance.PlayButtonClickSFX();
    }
    /// <summary>
    /// Refreshes every frame, unlike the 21-frame interval on the mode selection screen.
    /// </summary>
    void Update()
    {
        totalCashText.text = "" + GeneralManager.instance.GetTotalCash().ToString();
    }
    public IEnumerator ShareScreenshot1()
    {
        isProcessing = true;

        // ReadPixels needs the finished frame, so the capture waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        // The file is named after the local time to the second, so two captures in the same second
        // write to the same file.
        string destination = Path.Combine(Application.persistentDataPath,
                                           System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        // The share intent is built only outside the editor. In the editor the PNG is just saved.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The saved image is handed to the intent as a plain file URI built from its path.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
        isProcessing = false;
        GetComponent<GUITexture>().enabled = true;
    }
}
