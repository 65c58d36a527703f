/*
 * Screen for choosing the multiplayer bet tier. Each time it is shown it refreshes the cash label
 * and the Pro lock symbol, and Update keeps both current. Each tier button checks the player's
 * cash against a threshold. If the cash is enough, it sets MultiplayerManager's bet mode and over
 * count, hides this screen, and opens either the loading screen (virtual opponent) or opponent
 * selection. If not, it shows a notice and opens the first coin-pack purchase. Pro also requires a
 * stored unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetMultiplayerScreen : MonoBehaviour
{
    public GameObject opponentSelectionPanel;
    public Text cashBalance;
    public GameObject getCashScreen;
    public GameObject loadingScreen;
    public GameObject gameModeSelectionSceen;
    public Text oversTextNovice, oversTextSemiPro, oversTextPro;
    public Image lockSymbol;
    public GameObject unlockProModePanel;

    void Awake()
    {
    
        
    }

    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Reset every time the screen is shown, so the unlock panel and cash screen never reappear
        // from an earlier visit.
        unlockProModePanel.SetActive(false);
        cashBalance.text = GeneralManager.instance.GetTotalCash() + "";
        getCashScreen.SetActive(false);
        GoogleAnalyticsV4.instance.LogScreen("BetSceeen");

        if (GameManager.instance.isVirtualPlayerClicked)
        {
            oversTextNovice.text = "3 BATTERS";
            oversTextSemiPro.text = "3 BATTERS";
            oversTextPro.text = "3 BATTERS";
        }
        else
        {
            oversTextNovice.text = "3 BATTERS";
            oversTextSemiPro.text = "3 BATTERS";
            oversTextPro.text = "3 BATTERS";
        }
        if(IsProModeLocked())
        {
            lockSymbol.gameObject.SetActive(true);
        }
        else
        {
            lockSymbol.gameObject.SetActive(false);
        }
    }

    public bool IsProModeLocked()
    {
        // Pro counts as locked until the "IsProModeLocked" key holds a non-zero value. An absent
        // key reads as 0, so Pro starts out locked.
        return PlayerPrefs.GetInt("IsProModeLocked", 0) == 0;

    }

    /// <summary>
    /// Frame counter that throttles the cash-label refresh.
    /// </summary>
    int count = 0;
    // Update is called once per frame
    void Update()
    {
        count++;
        // The counter must reach 51, so the label refreshes once every 51 frames.
        if (count > 50)
        {
            cashBalance.text = GeneralManager.instance.GetTotalCash() + "";
            count = 0;
        }
        // Written every frame while this screen is active.
        BannerAdManager.instance.isShowingBannerAds = true;
        if (IsProModeLocked())
        {
            lockSymbol.gameObject.SetActive(true);
        }
        else
        {
            lockSymbol.gameObject.SetActive(false);
        }
    }

    public void BackButtonPressed()
    {
        gameModeSelectionSceen.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ShowGetCashScreen()
    {
        getCashScreen.SetActive(true);
    }
    public void RemoveGetCashScreen()
    {
        getCashScreen.SetActive(false);
    }

    public void Novice_Pressed()
    {
        Debug.Log("Cash1000_Pressed");
        // The threshold matches BET_2000_CASH. No cash is deducted on this screen.
        if (GeneralManager.instance.GetTotalCash() >= 2000)
        {
            MultiplayerManager.instance.currentBetMode = MultiplayerManager.BET_MODE.BET_2000_CASH;
            SoundManager.instance.PlayButtonClickSFX();
            this.gameObject.SetActive(false);
            GoogleAnalyticsV4.instance.LogEvent("BET", "NOVICE", "", 0);

            // A virtual opponent gets 2, 3 or 5 overs for Novice, Semi-Pro and Pro. A human
            // opponent gets 2 overs at every tier.
            if (GameManager.instance.isVirtualPlayerClicked)
            {
                MultiplayerManager.instance.numOfOversTobePlayed = 2;
                loadingScreen.SetActive(true);
            }
            else
            {
                opponentSelectionPanel.SetActive(true);
                MultiplayerManager.instance.numOfOversTobePlayed = 2;
            }
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No enough cash", 2.0f);
            // After the notice, opens the purchase flow for the first coin pack.
            StoreManager.instance.IAP_CoinPack1_Pressed();
        }
    }

    public void SemiPro_Pressed()
    {

        Debug.Log("Cash2000_Pressed");
        if (GeneralManager.instance.GetTotalCash() >= 3000)
        {
            MultiplayerManager.instance.currentBetMode = MultiplayerManager.BET_MODE.BET_3000_CASH;
            SoundManager.instance.PlayButtonClickSFX();
            this.gameObject.SetActive(false);
            if (GameManager.instance.isVirtualPlayerClicked)
            {
                MultiplayerManager.instance.numOfOversTobePlayed = 3;
                loadingScreen.SetActive(true);
            }
            else
            {
                opponentSelectionPanel.SetActive(true);
                MultiplayerManager.instance.numOfOversTobePlayed = 2;
            }
            GoogleAnalyticsV4.instance.LogEvent("BET", "SEMI_PRO", "", 0);

        }
        else
        {
            GameManager.instance.ShowGenericNotification("No enough cash", 2.0f);
            StoreManager.instance.IAP_CoinPack1_Pressed();
        }
    }

    public void Pro_Pressed()
    {
        // The lock is checked before cash, so a locked Pro only opens the unlock panel. It checks
        // no balance and plays no click sound.
        if(IsProModeLocked())
        {
            unlockProModePanel.SetActive(true);
            return;
        }
        if (GeneralManager.instance.GetTotalCash() >= 5000)
        {
            MultiplayerManager.instance.currentBetMode = MultiplayerManager.BET_MODE.BET_5000_CASH;
            SoundManager.instance.PlayButtonClickSFX();
            this.gameObject.SetActive(false);
            if (GameManager.instance.isVirtualPlayerClicked)
            {
                MultiplayerManager.instance.numOfOversTobePlayed = 5;
                loadingScreen.SetActive(true);
            }
            else
            {
                opponentSelectionPanel.SetActive(true);
                MultiplayerManager.instance.numOfOversTobePlayed = 2;
            }
            GoogleAnalyticsV4.instance.LogEvent("BET", "PRO", "", 0);
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No enough cash", 2.0f);
            StoreManager.instance.IAP_CoinPack1_Pressed();
        }
    }

}
