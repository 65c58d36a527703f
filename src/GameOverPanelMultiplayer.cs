/*
 * Result screen for real-time multiplayer and virtual-player rounds. On enable it leaves the
 * multiplayer room and turns the current bet mode into a stake: 2000, 3000 or 5000, or 0 for any
 * other mode. It then compares the player's runs with the opponent's and, for the outcome, colors
 * the labels, switches the win or lose message texts and pays cash. After that it adds the same
 * strike-rate score as the endless screen to TotalScore, bumps the play counter and loads the
 * cross-promotion image. Play Again, the share actions and the cross-promotion button work like
 * those on the single-player game-over panel.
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

public class GameOverPanelMultiplayer : MonoBehaviour
{
    public GameObject loadingPanel;
    public GameObject gamePanel;
    public Text winLoseText;
    public Text totalCashText;
    public Text CashEarnedText;
    public GameObject Parent3DObject;
    public Text playerName;
    public Text opponentName;
    public Text playerScore;
    public Text opponentScore;
    public Image playerAvatar;
    public Image opponentAvatar;
    public Text bravoText;
    public Text youDidItText;
    public Text playeMoreText;
    public Text oopsText;
    public Text badluckText;
    public Text tryNextTimeText;

    /// <summary>
    /// Filled in OnEnable; MyGameClicked opens its click link, so the panel must have been enabled
    /// first.
    /// </summary>
    AdItem adItem;
    public GameObject myGameButton;
    bool isProcessing;
    // Use this for initialization
    void Start()
    {
    }
    public void MyGameClicked()
    {
        Application.OpenURL(adItem.clickLink);
        GoogleAnalyticsV4.instance.LogEvent("MyCrossPromotionPressed", "AdClicked", string.Empty, 0);
    }
    void OnEnable()
    {
        // Stays 0 when the bet mode matches none of the three handled values, so such a round
        // shows and pays 0 whatever the outcome.
        int earning=0;
        GoogleAnalyticsV4.instance.LogScreen("GameOverMultiplayer");
        // The room is left as soon as this screen opens. The scores below are read from
        // ScoreManager and MultiplayerManager fields after that.
        MultiplayerManager.instance.LeaveRoom();
        if (MultiplayerManager.instance.currentBetMode==MultiplayerManager.BET_MODE.BET_2000_CASH)
        {
            earning = 2000;
        }
        else if (MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_3000_CASH)
        {
            earning = 3000;
        }
        else if (MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_5000_CASH)
        {
            earning = 5000;
        }
        playerScore.text = ScoreManager.instance.levelRuns.ToString()+" Runs";
        opponentScore.text = MultiplayerManager.instance.opponentLevelScore.ToString() + " Runs";
        // Names are fixed labels, not account names, and ShareScreenshot later reuses
        // opponentName's text.
        playerName.text = "You";
        opponentName.text = "Opponent";
        // Avatars change only in real-time matches and only for pictures that exist.
        // Virtual-player rounds, or missing pictures, leave the current sprites in place.
        if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
        {
            if (MultiplayerManager.instance.playerPic != null)
            {
                Sprite mySprite = Sprite.Create(MultiplayerManager.instance.playerPic, new Rect(0, 0, MultiplayerManager.instance.playerPic.width, MultiplayerManager.instance.playerPic.height), Vector2.zero);
                playerAvatar.sprite = mySprite;
            }
            if (MultiplayerManager.instance.opponentPic != null)
            {
                Sprite mySprite = Sprite.Create(MultiplayerManager.instance.opponentPic, new Rect(0, 0, MultiplayerManager.instance.opponentPic.width, MultiplayerManager.instance.opponentPic.height), Vector2.zero);
                opponentAvatar.sprite = mySprite;
            }
        }


        // Equal runs is a draw, more runs a win, anything else a loss. With a 3000 stake a draw
        // pays 3000, a win pays 6000 and a loss pays nothing in this method.
        if (ScoreManager.instance.levelRuns == MultiplayerManager.instance.opponentLevelScore)
        {
            winLoseText.color = Color.green;
            winLoseText.text = "Match Draw";
            playerName.color = Color.green;
            playerScore.color = Color.green;
            opponentName.color = Color.green;
            opponentScore.color = Color.green;
            // A draw shows the same congratulation texts as a win; only the opponent's label
            // colors differ.
            bravoText.gameObject.SetActive(true);
            youDidItText.gameObject.SetActive(true);
            playeMoreText.gameObject.SetActive(true);
            oopsText.gameObject.SetActive(false);
            badluckText.gameObject.SetActive(false);
            tryNextTimeText.gameObject.SetActive(false);
            // A draw returns the stake once.
            CashEarnedText.text ="Cash Earned:"+ earning;
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + earning);
            // The analytics category follows isRealTimeMultiplayerOn, which the mode screen sets
            // to false for virtual-player games.
            if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                GoogleAnalyticsV4.instance.LogEvent("RealTimeMultiplayerModeResult", "Match_Draw", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("VirtualPlayerModeResult", "Match_Draw", string.Empty, 0);
            }
        }
        else if (ScoreManager.instance.levelRuns > MultiplayerManager.instance.opponentLevelScore)
        {
            winLoseText.color = Color.green;
            winLoseText.text = "You Won";
            playerName.color = Color.green;
            playerScore.color = Color.green;
            opponentName.color = Color.red;
            opponentScore.color = Color.red;
            bravoText.gameObject.SetActive(true);
            youDidItText.gameObject.SetActive(true);
            playeMoreText.gameObject.SetActive(true);
            oopsText.gameObject.SetActive(false);
            badluckText.gameObject.SetActive(false); 
            tryNextTimeText.gameObject.SetActive(false);
            // A win pays double the stake; with BET_2000_CASH that is 4000.
            CashEarnedText.text = "Cash Earned:" + (earning*2);
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + earning * 2);
            if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                GoogleAnalyticsV4.instance.LogEvent("RealTimeMultiplayerModeResult", "UserWon", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("VirtualPlayerModeResult", "UserWon", string.Empty, 0);
            }
        }
        else
        {
            winLoseText.color = Color.red;
            winLoseText.text = "Opponent Won";
            playerName.color = Color.red;
            playerScore.color = Color.red;
            opponentName.color = Color.green;
            opponentScore.color = Color.green;
            bravoText.gameObject.SetActive(false);
            youDidItText.gameObject.SetActive(false);
            playeMoreText.gameObject.SetActive(false);
            oopsText.gameObject.SetActive(true);
            badluckText.gameObject.SetActive(true);
            tryNextTimeText.gameObject.SetActive(true);
            // A loss only displays the stake as lost; this branch leaves total cash unchanged.
            CashEarnedText.text = "Cash Lost:"+ earning;
            if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                GoogleAnalyticsV4.instance.LogEvent("RealTimeMultiplayerModeResult", "OpponentWon", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("VirtualPlayerModeResult", "OpponentWon", string.Empty, 0);
            }
        }
        
        // Hidden after the outcome is set, whatever the result.
        Parent3DObject.SetActive(false);
        // Same strike-rate and score formula as endless mode, added to TotalScore but not
        // displayed here. With no ball played it is 0.
        float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100f / ScoreManager.instance.numOfBallPlayedinSession) * ScoreManager.instance.levelRuns;
        // The score is computed the same way as on the endless screen. It is added to TotalScore
        // but has no label on this panel.
        int score = (int)(strikeRate * ScoreManager.instance.levelRuns);
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + score);
        // Counted once per enable, for every outcome.
        GameManager.instance.UpdateGamePlayCounter();
        
        adItem = MyCrossPromotion.instance.GetInplayAdObject();
        // As on the single-player panel, with no square image the button keeps its existing
        // sprite.
        if (adItem.squareImage != null)
        {
            Sprite mySprite = Sprite.Create(adItem.squareImage, new Rect(0, 0, adItem.squareImage.width, adItem.squareImage.height), Vector2.zero);
            myGameButton.GetComponent<Image>().sprite = mySprite;
        }
    }
    IEnumerator ShowAdAndThenLoading()
    {
        // Same ad rule as the single-player panel: an interstitial only once lastAdTime has
        // reached the remote-config interval and an ad is loaded, then a 0.5 s pause.
        if ((GeneralManager.instance.lastAdTime >= FirebaseRemoteConfigManager.instance.GetRemoteConfigIntVal(FirebaseRemoteConfigManager.SECONDS_INTERVAL_IN_2_ADS)) && (GeneralManager.instance.IsInterstitialAdLoaded()))
        {
            GeneralManager.instance.ShowInterstitial();
            yield return new WaitForSeconds(0.5f);
        }
        DotsManager.instance.CheckRateUsLogic();
        GoogleAnalyticsV4.instance.LogEvent("GameOver", "PlayAgain", string.Empty, 0);

        // All steps up to the final yield still run after this GameObject is deactivated.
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
        // The message always says the player beat the opponent and uses the fixed "Opponent" label
        // text, whatever the result was.
        string message = "I have beaten " + opponentName.text + " score in Multiplayer Baseball game. Join and play multiplayer game with me.";
        // Same GeneralManager call as the single-player share, except the last flag is true here.
        GeneralManager.instance.ShareOnFacebook(message,false,false,true);
        SoundManager.instance.PlayButtonClickSFX();
    }
    void Update()
    {
        // Cash label refreshes every frame while this panel is active.
        totalCashText.text = "" + GeneralManager.instance.GetTotalCash().ToString();
    }
    public IEnumerator ShareScreenshot1()
    {
        isProcessing = true;

        // Waits for the end of the frame so ReadPixels captures the finished frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        // The local time to the second becomes the file name, so captures in the same second
        // overwrite each other.
        string destination = Path.Combine(Application.persistentDataPath,
                                           System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        // Only off the editor is the Android share intent built and started with the saved PNG
        // attached as a file URI.
        if (!Application.isEditor)
        {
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
        }
        isProcessing = false;
        GetComponent<GUITexture>().enabled = true;
    }
}
