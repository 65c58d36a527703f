/*
 * Menu screen where the player picks how to play. Each mode button plays a click sound, stores the
 * chosen mode on GeneralManager, logs an analytics event, hides this panel and shows the next one:
 * the loading, bet, challenge or mission panel. Enabling the panel hides the mission and challenge
 * sub-panels and shows the current cash, and Update keeps that label fresh. Multiplayer goes ahead
 * only once the Google Play Games session is ready; otherwise the button only starts sign-in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GameModeSelection : MonoBehaviour {

    public GameObject challengeScreenPanel;
    public GameObject missionScreenPanel;
    public GameObject teamSelectionScreen;
    public GameObject loadingPanel;
    public GameObject betScreenPanel;
    public Text totalCashText;
    /// <summary>
    /// Counts frames since the last cash refresh. Update rewrites the label when the count reaches
    /// 21 and then resets it to 0, so the label can trail the real total by up to 21 frames.
    /// </summary>
    private int counter;
    // Use this for initialization
    void Start () {
	
	}
    void Update()
    {
        counter++;
        if (counter > 20)
        {
            totalCashText.text = "" + GeneralManager.instance.GetTotalCash().ToString();
            counter = 0;
        }
    }
    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("Mode Selection");
        missionScreenPanel.SetActive(false);
        challengeScreenPanel.SetActive(false);
        // Set at once on enable so the label is correct before Update's first periodic refresh.
        totalCashText.text = "" + GeneralManager.instance.GetTotalCash().ToString();
    }
    public void GameModeBackPressed()
    {
        
        SoundManager.instance.PlayButtonClickSFX();
        Debug.Log("GameModeBackPressed");
        gameObject.SetActive(false);
        teamSelectionScreen.SetActive(true);
    }
    
    public void EndlessBattingModeSelection()
    {
        
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_ENDLESS;
        gameObject.SetActive(false);
        // Endless mode skips the bet screen and goes straight to the loading panel.
        GoogleAnalyticsV4.instance.LogEvent("GameMode", "Endless", string.Empty, 0);
        loadingPanel.SetActive(true);
    }
    public void MultiplayerModeSelection()
    {
        // Without a ready session only sign-in is started. The mode is not set and this screen
        // stays open, so the player has to tap again after signing in.
        if(MultiplayerManager.instance.IsGPGSReadyToUse())
        {
            // Cleared so that an earlier virtual-player choice does not carry into a real-time
            // match.
            GameManager.instance.isVirtualPlayerClicked = false;
            SoundManager.instance.PlayButtonClickSFX();
            GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
            gameObject.SetActive(false);
            betScreenPanel.SetActive(true);
            GoogleAnalyticsV4.instance.LogEvent("GameMode", "Multiplayer", string.Empty, 0);
        }
        else
        {
            
            MultiplayerManager.instance.AuthenticateUser();
        }
        
        
    }
    public void VirtualPlayerModeSelection()
    {
        // Virtual-player play uses the multiplayer mode value. It is set apart by
        // isVirtualPlayerClicked = true and isRealTimeMultiplayerOn = false, and the multiplayer
        // result screen reads the latter to choose avatars and analytics labels.
        GameManager.instance.isVirtualPlayerClicked = true;
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
        gameObject.SetActive(false);
        MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
        betScreenPanel.SetActive(true);
        GoogleAnalyticsV4.instance.LogEvent("GameMode", "VirtualPlayer", string.Empty, 0);
    }
    public void ChallengesModeSelection()
    {
        
        SoundManager.instance.PlayButtonClickSFX();
        Debug.Log("ChallengesModeSelection");
        GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_CHALLENGES;
        gameObject.SetActive(false);
        challengeScreenPanel.SetActive(true);
        GoogleAnalyticsV4.instance.LogEvent("GameMode", "Challenges", string.Empty, 0);
    }
    public void MissionsModeSelection()
    {
        
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MISSIONS;
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("GameMode", "Missions", string.Empty, 0);
		missionScreenPanel.SetActive(true);
    }
}
