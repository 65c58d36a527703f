/*
 * Challenge result screen. OnEnable shows the success or failure texts; on success it also
 * increments a completion counter and adds the reward cash. It then computes a score from strike
 * rate and runs, adds it to the stored total, and updates the play counter. Play-again may show an
 * interstitial before returning to the challenge screen. ShareScreenshot posts a text message
 * through GeneralManager. ShareScreenshot1 saves a PNG of the screen and opens an Android send
 * intent with it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;


public class ChallengesResultPanel : MonoBehaviour {
	public GameObject challengeScreenPanel;
	public GameObject gamePanel;
	public Text totalScoreText;
    public Text totalCashText;
    public Text CashEarnedText;
    public GameObject Parent3DObject;
    public Text completionStatusText, bravoText, youDidItText, playeMoreText, oopsText, badluckText,tryNextTimeText;
    AdItem adItem;
    public GameObject myGameButton;

    // Use this for initialization
    void Start () {		
	}

    IEnumerator ShowAdAndThenLoading()
    {
        // An interstitial is shown only if one is loaded and lastAdTime has reached the interval
        // from remote config. The half-second wait lets the ad appear before the panels change.
        if (GeneralManager.instance.IsInterstitialAdLoaded() && GeneralManager.instance.lastAdTime >= FirebaseRemoteConfigManager.instance.GetRemoteConfigIntVal(FirebaseRemoteConfigManager.SECONDS_INTERVAL_IN_2_ADS))
        {
            GeneralManager.instance.ShowInterstitial();
            yield return new WaitForSeconds(0.5f);
        }
        DotsManager.instance.CheckRateUsLogic();
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("GameOver", "PlayAgain", "", 0);


        // Deactivating this object stops the coroutine at its next yield, but the current step
        // runs to the end, so gamePanel is still hidden.
        challengeScreenPanel.SetActive(true);
        this.gameObject.SetActive(false);
        gamePanel.SetActive(false);
        yield return null;
    }

    public void ShowLoadningOnPlayAgain()
    {
        StartCoroutine(ShowAdAndThenLoading());
    }

    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("ChallengeResul");
        oopsText.gameObject.SetActive(false);
        badluckText.gameObject.SetActive(false);
        tryNextTimeText.gameObject.SetActive(false);
        bravoText.gameObject.SetActive(false);
        youDidItText.gameObject.SetActive(false);
        playeMoreText.gameObject.SetActive(false);

        // The success path is the only place that increments the counter and pays
        // REWARD_CASH_ON_CHALLENGE_COMPLETION into the balance.
        if (ChallengeManager.instance.isChallengeDone == true)
        {
            PlayerPrefs.SetInt("ChallengeCompleteCounter", PlayerPrefs.GetInt("ChallengeCompleteCounter", 0) + 1);
            completionStatusText.color = new Color(0.0f, 202.0f / 255.0f, 246.0f / 255.0f);
            completionStatusText.text = "CHALLENGE COMPLETED";
            bravoText.gameObject.SetActive(true);
            youDidItText.gameObject.SetActive(true);
            playeMoreText.gameObject.SetActive(true);
            GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ChallengeCompleted", "", 0);
            CashEarnedText.text = "Cash Rewarded:" + GameManager.REWARD_CASH_ON_CHALLENGE_COMPLETION;
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + GameManager.REWARD_CASH_ON_CHALLENGE_COMPLETION);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ChallengeFailed", "", 0);
            completionStatusText.color = Color.red;
            completionStatusText.text = "CHALLENGE NOT COMPLETED";
            oopsText.gameObject.SetActive(true);
            badluckText.gameObject.SetActive(true);
            tryNextTimeText.gameObject.SetActive(true);
            CashEarnedText.text = "Cash Rewarded:0";
        }
        Parent3DObject.SetActive(false);
		// Strike rate is runs per 100 balls; with zero balls it is 0, which avoids dividing by
		// zero. Example: 20 runs off 10 balls gives 200.
		float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100.0f/ScoreManager.instance.numOfBallPlayedinSession) * (ScoreManager.instance.levelRuns);
		// The score is strike rate times runs, truncated to int: 200 × 20 = 4000. The score is
		// added to the running TotalScore on every enable.
		int score = (int) (strikeRate * ScoreManager.instance.levelRuns);
		PlayerPrefs.SetInt ("TotalScore", PlayerPrefs.GetInt("TotalScore",0) + score);
		totalScoreText.text = PlayerPrefs.GetInt ("TotalScore",0)+"";
		GameManager.instance.UpdateGamePlayCounter ();
        adItem = MyCrossPromotion.instance.GetInplayAdObject();
        if (adItem.squareImage != null)
        {
            Sprite myGameSprite = Sprite.Create(adItem.squareImage, new Rect(0.0f, 0.0f, adItem.squareImage.width, adItem.squareImage.height), Vector2.zero);
            myGameButton.GetComponent<Image>().sprite = myGameSprite;
        }
    }

    public void MyGameClicked()
    {
        Application.OpenURL(adItem.clickLink);
        GoogleAnalyticsV4.instance.LogEvent("MyCrossPromotionPressed", "AdClicked", "", 0);
    }

    public void ShareScreenshot()
    {
        SoundManager.instance.PlayButtonClickSFX();
        string msgText = "";
        if (ChallengeManager.instance.isChallengeDone == false)
        {
            // Both messages quote the stored TotalRuns, not the TotalScore updated in OnEnable.
            msgText = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0) + ". Beat my score.";
        }
        else
        {
            msgText = "I completed challenge in 'BaseBall Challenge' and won against all odds. My Total Runs are:" + PlayerPrefs.GetInt("TotalRuns", 0);
        }
        GeneralManager.instance.ShareOnFacebook(msgText, false, true,false);
    }

    // Update is called once per frame
    void Update () {
        // Updated every frame so the balance reflects the reward paid in OnEnable.
        totalCashText.text = GeneralManager.instance.GetTotalCash() + "";
    }

    /// <summary>
    /// True from the start of a capture until the share intent has been started.
    /// </summary>
    bool isProcessing = false;

    public IEnumerator ShareScreenshot1()
    {
        // wait for graphics to render
        isProcessing = true;
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame.
        yield return new WaitForEndOfFrame();

        // create a texture to pass to encoding
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

        // put buffer into texture
        texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        byte[] dataToSave = texture.EncodeToPNG();
        // The texture is freed once encoded, since only the PNG bytes are needed afterwards.
        Destroy(texture);

        // save the image
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        // The filename has a timestamp to the second, so two captures in the same second write to
        // the same file.
        File.WriteAllBytes(destination, dataToSave);
        if (!Application.isEditor)
        {
            // block to open the file and share it ------------START
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
            // block to open the file and share it ------------END
        }
        isProcessing = false;
        // Needs a GUITexture on this object, otherwise GetComponent gives null here.
        GetComponent<GUITexture>().enabled = true;
    }
}
