/*
 * Holds scene-wide game state as a singleton: the view's size in world units, the pause flag,
 * theme and sound settings, and helpers for timed UI. Awake measures the camera so other
 * components can place objects relative to the view's edges. isGamePaused starts true, and
 * ShowCountDown clears it after its 3-2-1-GO sequence. Coroutines run timed notifications, the
 * periodic cash-pack power-up and the chase target text, and RepositionWicketPoint moves the
 * wicket target to a random edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    public RectTransform canvasRectTransform;
    public Camera cam;
    [HideInInspector]
    public Color currentThemeColor_BG;
    [HideInInspector]
    public Image currentThemeBall, currentThemeDot;
    public GameObject countDownPanel;
    public GameObject countdown_3, countdown_2, countdown_1, countdown_GO;


    /// <summary>
    /// Height and width of the camera view in world units, set in Awake. Readers in other Awake
    /// methods depend on this one having run first.
    /// </summary>
    [HideInInspector]
    public float VERTICAL_SIZE, HORIZONTAL_SIZE;
    [HideInInspector]
    public float BATSMAN_X_POS;
    [HideInInspector]
    public float  RING_ORIGINAL_X_POS;

    public Image ingameBGPanelImage;
    public GameObject ingameNotificationBG;
    public Text notificationtext;
    public GameObject genericNotificationBG;
    public Text genericNotificationtext;
    [HideInInspector]
    public bool isVirtualPlayerClicked;
    public GameObject wicketPoint;

    //  power ups
    public GameObject powerUp_Cashpack;
    /// <summary>
    /// While this is true, RepositionWicketPoint always places the wicket on the bottom edge.
    /// </summary>
    public bool isSpringBatActive;
    public bool isNoWicketActive, is2XMultiplierActive;


    public GameObject ScoreBoard_6Runs;
    public GameObject TopLeftRunsObject, BottomLeftRunsObject, TopRightRunsObject, BottomRightRunsObject;
    public GameObject TopLeftRunsObject_Opponent, BottomLeftRunsObject_Opponent, TopRightRunsObject_Opponent, BottomRightRunsObject_Opponent;
    public GameObject animated6Runs, animated4Runs, animatedTextStrike;
    [HideInInspector]
    public bool isInGame;
    public const int REWARD_CASH_PER_VIDEO_AD = 500;
    public const int REWARD_CASH_ON_MISSION_COMPLETION = 500;
    public const int REWARD_CASH_ON_CHALLENGE_COMPLETION = 1000;
    public const int CASH_FOR_REVIVE = 500;

    public enum PowerUpType
    {
        POWERUP_NOWICKETS,
        POWERUP_CASHPACK,
        POWERUP_MULTIPLIER,
        POWERUP_SPRINGBAT,
    }

    //  CHALLENGE

    public GameObject tutorialObject2, chaseObject;
    public Text chasePersonName;
    public Text scoreToBeChasedText;
    public Image chasePersonPic;
    public long scoreToBeChased;

    public GameObject adViewBlackPanel;
    /// <summary>
    /// Starts true and is set true again in Awake. Gameplay Update methods, such as the dummy
    /// ball's, return early while it is set.
    /// </summary>
    [HideInInspector]
    public bool isGamePaused = true;
    [HideInInspector]
    public Themes currentTheme = Themes.THEME_1;


    public enum Themes
    {
        /// <summary>
        /// Numbering starts at 1 to match the value GetCurrentTheme falls back to when the key is
        /// unset.
        /// </summary>
        THEME_1 = 1,
        THEME_2 = 2,
        THEME_3 = 3,
        THEME_4= 4,
        THEME_5 = 5,
        THEME_6 = 6,
        THEME_7 = 7,
        THEME_8 = 8,
        THEME_9 = 9,
        THEME_10 = 10,
    }

    public void RateUsNow()
    {
        // The market: scheme opens the store page for this app's package identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public Themes GetCurrentTheme()
    {
        // The stored int is cast without a check. An unset key gives THEME_1, and a number outside
        // 1–10 becomes an unnamed enum value.
        return (Themes)PlayerPrefs.GetInt("CURRENT_THEME", 1);
    }

    public bool isMusicEnabled()
    {
        // A missing key counts as on, and any stored value other than 1 turns it off.
        if(PlayerPrefs.GetInt("MUSIC", 1) == 1)
        {
            return true;
        }
        return false;
    }

    public bool isSFXEnabled()
    {
        if (PlayerPrefs.GetInt("SFX", 1) == 1)
        {
            return true;
        }
        return false;
    }

    void OnEnable()
    {
    }

    Coroutine countDownRoutine;

    public void StartShowingCountDown()
    {
        // Stopping the previous run keeps two countdowns from toggling the same digits at the same
        // time.
        if (countDownRoutine != null)
            StopCoroutine(countDownRoutine);
        countDownRoutine = StartCoroutine(ShowCountDown());
    }

    IEnumerator ShowCountDown()
    {
        Debug.Log("ShowCountDown");
        // All digits are hidden first, since a countdown stopped midway can leave one of them
        // showing.
        countdown_3.SetActive(false);
        countdown_2.SetActive(false);
        countdown_1.SetActive(false);
        countdown_GO.SetActive(false);
        // Gameplay stays paused for the full four seconds of 3, 2, 1 and GO.
        isGamePaused = true;
        countDownPanel.SetActive(true);
        countdown_3.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        countdown_3.SetActive(false);
        countdown_2.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        countdown_2.SetActive(false);
        countdown_1.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        countdown_1.SetActive(false);
        countdown_GO.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        countdown_3.SetActive(false);
        countdown_2.SetActive(false);
        countdown_1.SetActive(false);
        countdown_GO.SetActive(false);
        countDownPanel.SetActive(false);
        isGamePaused = false;
        Debug.Log("ShowCountDown end");
    }

    void Awake ()
    {
        instance = this;

        // orthographicSize is half the view height, so a size of 10 gives 20 units. At 1920x1080
        // the width is then 20 × 1.78 = 35.56.
        VERTICAL_SIZE = cam.orthographicSize * 2;
        HORIZONTAL_SIZE = cam.pixelWidth / (float)cam.pixelHeight * VERTICAL_SIZE;
        Debug.Log("Camera.main.pixelHeight:" + cam.pixelHeight + ":" + cam.pixelWidth + ":" + HORIZONTAL_SIZE);
        // Three eighths of the width to the left of x 0, which is one eighth in from the left
        // edge. For example, a width of 35.56 gives -13.33.
        BATSMAN_X_POS = -HORIZONTAL_SIZE / 2.0f + HORIZONTAL_SIZE / 8.0f;
        Debug.Log("BATSMAN_X_POS:" + BATSMAN_X_POS+":"+ (-BATSMAN_X_POS/2.0f));
        // Half the batsman's x. For example, -13.33 gives -6.67.
        RING_ORIGINAL_X_POS = BATSMAN_X_POS / 2.0f;

        isGamePaused = true;
    }

    public void UpdateGamePlayCounter()
    {
        // Persists the play count across sessions and logs the new total.
        PlayerPrefs.SetInt("GamePlayCounter", PlayerPrefs.GetInt("GamePlayCounter", 0) + 1);
        GoogleAnalyticsV4.instance.LogEvent("GamePlayCounter", PlayerPrefs.GetInt("GamePlayCounter", 0).ToString(), string.Empty, 0);
    }

    public void ShowGenericNotification(string txt, float seconds)
    {
        // Calls are never cancelled. An earlier call's timer still hides the shared panel when it
        // runs out, even if a later call has replaced the text.
        StartCoroutine(ShowGenericNotifications(txt, seconds));
    }

    IEnumerator ShowGenericNotifications(string txt, float seconds)
    {
        instance.genericNotificationBG.SetActive(true);
        instance.genericNotificationtext.text = txt;
        yield return new WaitForSeconds(seconds);
        instance.genericNotificationBG.SetActive(false);
    }

    public void ShowIngameNotification(string txt, float seconds)
    {
        StartCoroutine(ShowNotifications(txt, seconds));
    }

    IEnumerator ShowNotifications(string txt, float seconds)
    {
        instance.ingameNotificationBG.SetActive(true);
        instance.notificationtext.text = txt;
        yield return new WaitForSeconds(seconds);
        instance.ingameNotificationBG.SetActive(false);
    }

    public IEnumerator GeneratePowerUp()
    {
        // Waits one frame, then repeats while the object stays active. The int overload of
        // Random.Range gives a delay of 50 to 89 whole seconds.
        yield return null;
        while (gameObject.activeSelf)
        {
            float delay = UnityEngine.Random.Range(50, 90);
            yield return new WaitForSeconds(delay);
            // A new cash pack appears only when none is visible and its PowerUp component reports
            // inactive.
            if (!powerUp_Cashpack.activeSelf && !powerUp_Cashpack.GetComponent<PowerUp>().IsActive())
            {
                StartCoroutine(ActivatePowerUp(powerUp_Cashpack));
            }
        }
    }

    IEnumerator ActivatePowerUp(GameObject powerUp)
    {
        // y stays 3 units inside the top and bottom edges, and x runs from 5 to 2 units short of
        // the right edge. For example, a height of 20 gives y between -7 and 7.
        float yRand = UnityEngine.Random.Range(-(GameManager.instance.VERTICAL_SIZE / 2f - 3f), (GameManager.instance.VERTICAL_SIZE / 2f - 3f));
        float xRand = UnityEngine.Random.Range(5f, (GameManager.instance.HORIZONTAL_SIZE / 2.0f) - 2f);
        powerUp.SetActive(true);
        powerUp.transform.position = new Vector3(xRand, yRand, powerUp_Cashpack.transform.position.z);
        yield return new WaitForSeconds(30f);
        powerUp.SetActive(false);
    }

    public void RepositionWicketPoint()
    {
        wicketPoint.SetActive(true);
        // The int overload of Random.Range gives 1 to 999. Values 1–332 pick the top edge, 333–665
        // the right edge and 666–999 the bottom edge, about a third each.
        float rand = UnityEngine.Random.Range(1, 1000);
        if (rand < 333)
        {
            float yRand = (GameManager.instance.VERTICAL_SIZE / 2f - 2);
            float xRand = UnityEngine.Random.Range(5.0f, (GameManager.instance.HORIZONTAL_SIZE / 2.0f) - 2.0f);
            wicketPoint.transform.position = new Vector3(xRand, yRand, wicketPoint.transform.position.z);
        }
        else if (rand < 666)
        {
            float yRand = UnityEngine.Random.Range(-(GameManager.instance.VERTICAL_SIZE / 2f - 3f), (GameManager.instance.VERTICAL_SIZE / 2f - 3f));
            float xRand = ((GameManager.instance.HORIZONTAL_SIZE / 2.0f) - 2.0f);
            wicketPoint.transform.position = new Vector3(xRand, yRand, wicketPoint.transform.position.z);
        }
        else
        {
            float yRand = -(GameManager.instance.VERTICAL_SIZE / 2f - 2);
            float xRand = UnityEngine.Random.Range(5.0f, (GameManager.instance.HORIZONTAL_SIZE / 2.0f) - 2.0f);
            wicketPoint.transform.position = new Vector3(xRand, yRand, wicketPoint.transform.position.z);
        }

        // This is applied after the random choice, so while the spring bat is active the bottom
        // edge always wins.
        if (isSpringBatActive)
        {
            float yRand = -(GameManager.instance.VERTICAL_SIZE / 2f - 2);
            float xRand = UnityEngine.Random.Range(5.0f, (GameManager.instance.HORIZONTAL_SIZE / 2.0f) - 2.0f);
            wicketPoint.transform.position = new Vector3(xRand, yRand, wicketPoint.transform.position.z);
        }
    }

    IEnumerator UpdateChaseObjectCoroutine()
    {
        Debug.Log("UpdateChaseObject");
        chaseObject.SetActive(true);

        // When IsGPGSReadyToUse is false, the target is the player's own best, and a best of 0
        // hides the chase object. When it is true, nothing is set here, so the object stays active
        // with whatever text it already had.
        if (!MultiplayerManager.instance.IsGPGSReadyToUse())
        {
            if (PlayerPrefs.GetInt("EndlessModeBestRuns", 0) == 0)
            {
                chaseObject.SetActive(false);
                yield break;
            }
            chasePersonName.text = "You";
            scoreToBeChased = PlayerPrefs.GetInt("EndlessModeBestRuns", 0);
            // Shows the runs still needed. For example, a best of 120 minus 45 level runs gives
            // 75.
            scoreToBeChasedText.text = (GameManager.instance.scoreToBeChased - ScoreManager.instance.levelRuns) + "";
        }
        else if (MultiplayerManager.instance.IsGPGSReadyToUse())
        {
        }
        yield return null;
    }

    public void UpdateChaseObject()
    {
        StartCoroutine(UpdateChaseObjectCoroutine());
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
