/*
 * Challenge briefing panel. Each time it is enabled, it gets the target from ChallengeManager and
 * derives the match situation shown: opponent total, current team's base runs and base wickets. It
 * also shows the cash balance and a cross-promotion image. The player can skip through a rewarded
 * video or by paying 500 cash, which forces a new roll; continue to the loading panel; or go back
 * to mode selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeScreenPanel : MonoBehaviour
{
	public static ChallengeScreenPanel instance = null;
    public Text challengeDes;
    public GameObject gameModeSelectionPanel;
	public GameObject loadingPanel;
    [HideInInspector]
    public int runsByOpponentTeam;
    [HideInInspector]
    public int baseRunsByCurrentTeam;
    [HideInInspector]
    public int baseWicketsByCurrentTeam;
	public GameObject indicator;
    public Text totalCashText;
    AdItem adItem;
    public GameObject myGameButton;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{

	}

    public void MyGameClicked()
    {
        Application.OpenURL(adItem.clickLink);
        GoogleAnalyticsV4.instance.LogEvent("MyCrossPromotionPressed", "AdClicked", "", 0);
    }

    public void SkipChallengeByVideo()
    {
        // The reward itself is handled by AdMob under the SKIP_CHALLENGE reward type.
        if(AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.SKIP_CHALLENGE);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "SkipChallenge", "", 0);
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2.0f);
            if(GeneralManager.instance.IsInternetConnectionAvailable() == true)
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "SkipChallenge", "", 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "SkipChallenge", "", 0);
            }
        }
        // Logged on every press, whether or not a video was shown.
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "SkipByVideoPressed", "", 0);
    }

    public void ConfigureChallenge()
    {
        Debug.LogError("opp:" + TeamSelectionManager.instance.GetOpponentTeamName(TeamSelectionManager.instance.currentTeam));
        ChallengeManager.instance.SetChallenge();
        challengeDes.text = ChallengeManager.instance.GetChallengeDes();
        // Example: a roll of 100 (range 50 to 149) plus a 30-run target gives 130. Base runs are
        // then 100, so the team needs exactly the 30 target runs. With 2 wickets in hand, base
        // wickets down are 8.
        runsByOpponentTeam = Random.Range(50, 150) + ChallengeManager.instance.currentChallengeRuns;
        baseRunsByCurrentTeam = runsByOpponentTeam - ChallengeManager.instance.currentChallengeRuns;
        baseWicketsByCurrentTeam = 10 - ChallengeManager.instance.currentChallengeWickets;
    }
    void OnEnable()
    {
        ConfigureChallenge();
        totalCashText.text = GeneralManager.instance.GetTotalCash() + "";
        adItem = MyCrossPromotion.instance.GetInplayAdObject();
        // The sprite is replaced only when the ad has an image; otherwise the button keeps its
        // current sprite.
        if (adItem.squareImage != null)
        {
            Sprite myGameSprite = Sprite.Create(adItem.squareImage, new Rect(0.0f, 0.0f, adItem.squareImage.width, adItem.squareImage.height), Vector2.zero);
            myGameButton.GetComponent<Image>().sprite = myGameSprite;
        }
    }
    int counter = 0;

    // Update is called once per frame
    void Update()
    {
        counter++;
        // Refreshes the cash label every 21 frames.
        if (counter > 20)
        {
            totalCashText.text = GeneralManager.instance.GetTotalCash() + "";
            counter = 0;
        }
        // Checked every frame, so the indicator appears as soon as a rewarded video finishes
        // loading.
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            indicator.SetActive(true);
        }
        else
        {
            indicator.SetActive(false);
        }
    }

    public void SkipChallengeByCash()
    {
       if(GeneralManager.instance.GetTotalCash() >= 500)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 500);
            // Setting the flag makes SetChallenge roll new numbers instead of reusing the current
            // target.
            ChallengeManager.instance.shouldUpdateChallenge = true;
            ConfigureChallenge();
            GoogleAnalyticsV4.instance.LogEvent("ChallengeSkipOptions", "SkippedByCash", "", 0);
            GameManager.instance.ShowGenericNotification("Challenge updated", 2.0f);
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No enough cash", 2.0f);
        }
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "SkipByCashPressed", "", 0);
    }

    public void ChallengeScreenContinuePressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
		loadingPanel.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "Continue", "", 0);
    }

    public void ChallengeScreenBackPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        gameModeSelectionPanel.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "Back", "", 0);
    }
}
