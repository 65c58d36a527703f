/*
 * Projects the local game's ball and batsman into a smaller opponent view on screen, plays the
 * opponent batsman's shot animations and charges the chosen bet from the player's cash.
 * ShowMultiplayerReleatedObjects must run before the animation helpers, because it caches the
 * Animation component and the scaled view sizes. Update then uses those sizes each frame to copy
 * the moving dummy ball into the view. Positions are carried across by Remap, a linear map from
 * the full play area centred on zero to the view's own area. The role, bet mode and other public
 * fields are set from outside and read here.
 */
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; any later instance that wakes overwrites this reference.
    /// </summary>
    public static MultiplayerManager instance = null;
    public MainMenu mainMenu;
    public enum ROLE_TYPE
    {
        MAJOR,
        MINOR,
        NONE
    }
    public enum BET_MODE
    {
        BET_2000_CASH,
        BET_3000_CASH,
        BET_5000_CASH,
        NONE
    }

    [HideInInspector]
    public ROLE_TYPE currentMultiplayerRole = ROLE_TYPE.NONE;
    [HideInInspector]
    public BET_MODE currentBetMode = BET_MODE.NONE;
    [HideInInspector]
    public bool isRealTimeMultiplayerOn = false;
    public GameObject ball_VP;
    public GameObject batsman_VP;
    public GameObject bat_VP;
    [HideInInspector]
    public Color opponentColor;
    public GameObject tip;
    public GameObject opponentGameScreen;
    /// <summary>
    /// Pixel size of the opponent view's rect, read in ShowMultiplayerReleatedObjects.
    /// </summary>
    float opponentGameScreenWidth;
    float opponentGameScreenHeight;
    [HideInInspector]
    public Vector2 opponentGameScreenPos;
    /// <summary>
    /// Opponent view width in play-area units: the view's share of the screen width times
    /// GameManager's HORIZONTAL_SIZE, e.g. a 200 px view on a 1000 px screen with a size of 10
    /// gives 2.
    /// </summary>
    [HideInInspector]
    public float opponentScreen_HORIZONTAL_SIZE_3D;
    [HideInInspector]
    public float opponentScreen_VERTICAL_SIZE_3D;
    [HideInInspector]
    public int numOfOversTobePlayed;
    /// <summary>
    /// Cached by ShowMultiplayerReleatedObjects; every animation helper below reads it, so they
    /// need that call first.
    /// </summary>
    Animation batsmanAnimation;
    [HideInInspector]
    public int opponentLevelScore;
    [HideInInspector]
    public Texture2D playerPic;
    [HideInInspector]
    public Texture2D opponentPic;


    [HideInInspector]
    public string opponentUserId;


    public OpponentWaitingScreen opponentWaitingScreen;

    public MyMultiplayerEventListener listener = new MyMultiplayerEventListener();

    void Awake()
    {
        instance = this;
        // Keeps this manager alive across scene loads so the static instance stays usable.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Always returns false in this code.
    /// </summary>
    public bool IsGPGSReadyToUse()
    {
        return false;
    }

    public void AuthenticateUser()
    {
        // Without a connection it only shows a two-second notice and returns; when reachable
        // nothing further happens here.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameManager.instance.ShowGenericNotification("No internet connection", 2f);
            return;
        }
    }

    public void GetAllInvitations()
    {

    }

    public void HideMultiplayerReleatedObjects()
    {
        ball_VP.SetActive(false);
        batsman_VP.SetActive(false);
        opponentGameScreen.SetActive(false);
    }


    /// <summary>
    /// Linear map from [from1, to1] to [from2, to2]; e.g. 2.5 in [-5, 5] to [-1, 1] gives (7.5 /
    /// 10) * 2 - 1 = 0.5. Values outside the source range land outside the target range, and from1
    /// equal to to1 divides by zero.
    /// </summary>
    public float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }


    public void ShowMultiplayerReleatedObjects()
    {
        ball_VP.SetActive(true);
        // The opponent's score restarts at zero each time the view is shown.
        opponentLevelScore = 0;
        batsman_VP.SetActive(true);
        opponentGameScreen.SetActive(true);
        Debug.Log("opponentGameScreen:" + opponentGameScreen.GetComponent<Image>().rectTransform.rect.width + ":" + opponentGameScreen.GetComponent<Image>().rectTransform.rect.height + ":" + Screen.width + ":" + Screen.height);
        opponentGameScreenWidth = opponentGameScreen.GetComponent<Image>().rectTransform.rect.width;
        opponentGameScreenHeight = opponentGameScreen.GetComponent<Image>().rectTransform.rect.height;
        Debug.Log("opponentScreenPos:" + opponentGameScreen.GetComponent<Image>().rectTransform.rect.position);
        Debug.Log("screenwithheight:" + GameManager.instance.HORIZONTAL_SIZE);
        // These sizes must be ready before the batsman remap below.
        opponentScreen_HORIZONTAL_SIZE_3D = (opponentGameScreenWidth / Screen.width) * GameManager.instance.HORIZONTAL_SIZE;
        opponentScreen_VERTICAL_SIZE_3D = (opponentGameScreenHeight / Screen.height) * GameManager.instance.VERTICAL_SIZE;
        Debug.Log("opponentScreen_HORIZONTAL_SIZE_3D:" + opponentScreen_HORIZONTAL_SIZE_3D);
        Debug.Log("opponentScreen_VERTICAL_SIZE_3D:" + opponentScreen_VERTICAL_SIZE_3D);
        // World position of the view, used as the origin to which the remapped offsets are added.
        opponentGameScreenPos = opponentGameScreen.GetComponent<Image>().rectTransform.position;
        batsmanAnimation = batsman_VP.GetComponent<Animation>();
        // Idle loops while each shot plays once, so a queued Idle can take over after a shot.
        batsmanAnimation["Idle"].wrapMode = WrapMode.Loop;
        batsmanAnimation["Shot1"].wrapMode = WrapMode.Once;
        batsmanAnimation["Shot2"].wrapMode = WrapMode.Once;
        batsmanAnimation["Shot3"].wrapMode = WrapMode.Once;
        batsmanAnimation["Reverse"].wrapMode = WrapMode.Once;
        batsmanAnimation["Idle"].speed = 0.8f;
        batsmanAnimation["Shot1"].speed = 1.2f;
        batsmanAnimation["Shot3"].speed = 0.8f;
        PlayIdleAnimation();
        // Places the opponent batsman where the local batsman stands, scaled from the full play
        // area into the view; its z is kept.
        float localX = Remap(BatsManManager.instance.batsman.gameObject.transform.localPosition.x, -(GameManager.instance.HORIZONTAL_SIZE / 2f), (GameManager.instance.HORIZONTAL_SIZE / 2f), -(opponentScreen_HORIZONTAL_SIZE_3D / 2f), (opponentScreen_HORIZONTAL_SIZE_3D / 2f));
        float localY = Remap(BatsManManager.instance.batsman.gameObject.transform.localPosition.y, -(GameManager.instance.VERTICAL_SIZE / 2f), (GameManager.instance.VERTICAL_SIZE / 2f), -(opponentScreen_VERTICAL_SIZE_3D / 2f), (opponentScreen_VERTICAL_SIZE_3D / 2f));
        batsman_VP.transform.localPosition = new Vector3(opponentGameScreenPos.x + localX, opponentGameScreenPos.y + localY, batsman_VP.transform.localPosition.z);
        OpponentBallManager.instance.runsText.text = 0 + "";
        // The bet is taken from total cash on every call; NONE takes nothing.
        if (instance.currentBetMode == BET_MODE.BET_2000_CASH)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 2000);
        }
        else if (instance.currentBetMode == BET_MODE.BET_3000_CASH)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 3000);
        }
        else if (instance.currentBetMode == BET_MODE.BET_5000_CASH)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 5000);
        }

        if (isRealTimeMultiplayerOn)
        {

        }
    }


    public void LoadOpponentPic()
    {

    }


    public void CreateQuickGame()
    {

    }


    public void AcceptFromInbox()
    {

    }

    public void CreateQuickGameWithInviteScreen()
    {

    }


    public void LeaveRoom()
    {

    }



    public void PlayIdleAnimation()
    {
        batsmanAnimation.Play("Idle");
    }

    /// <summary>
    /// True while any of the four shot clips runs, so false during Idle or when nothing plays.
    /// </summary>
    public bool IsPlayingAnyShot()
    {
        return batsmanAnimation.IsPlaying("Shot1") || batsmanAnimation.IsPlaying("Shot2") || batsmanAnimation.IsPlaying("Shot3") || batsmanAnimation.IsPlaying("Reverse");
    }

    // Use this for initialization
    void Start()
    {
        AuthenticateUser();
    }

    public IEnumerator PlayRandomOpponentBatsmanShot()
    {
        // Integer Range excludes the top, so rand is 1 to 999: 1 to 332 picks shot 1, 333 to 665
        // shot 2, and 666 to 999 shot 3, each roughly a third. Reverse is never chosen here.
        float rand = UnityEngine.Random.Range(1, 1000);
        if (rand < 333)
        {
            OpponentBat.instance.currentShot = OpponentBat.ShotType.SHOT_1;
            batsmanAnimation.Play("Shot1");
        }
        else if (rand < 666)
        {
            OpponentBat.instance.currentShot = OpponentBat.ShotType.SHOT_2;
            batsmanAnimation.Play("Shot2");
        }
        else
        {
            OpponentBat.instance.currentShot = OpponentBat.ShotType.SHOT_3;
            batsmanAnimation.Play("Shot3");
        }
        // Idle is queued to start once the shot finishes.
        batsmanAnimation.PlayQueued("Idle");
        // Yields one frame so this runs as a coroutine; the shot has already started before the
        // yield.
        yield return null;
    }

    /// <summary>
    /// 0, 1 and 2 map to Shot1 to Shot3 and any other value plays the clip named Shot4; unlike the
    /// random version, this does not set OpponentBat's current shot.
    /// </summary>
    public void PlaySpecificOpponentBatsmanShot(int shotType)
    {
        if (shotType == 0)
        {
            batsmanAnimation.Play("Shot1");
        }
        else if (shotType == 1)
        {
            batsmanAnimation.Play("Shot2");
        }
        else if (shotType == 2)
        {
            batsmanAnimation.Play("Shot3");
        }
        else
        {
            batsmanAnimation.Play("Shot4");
        }
        batsmanAnimation.PlayQueued("Idle");
    }

    /// <summary>
    /// Frame counter that paces calls to GetAllInvitations.
    /// </summary>
    int counter = 0;
    // Update is called once per frame
    void Update()
    {
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            if (GameManager.instance.isInGame && opponentGameScreen.activeSelf)
            {
                // Only while the dummy ball moves is its position mirrored into the opponent view,
                // reusing the sizes computed in ShowMultiplayerReleatedObjects.
                if (BallManager.instance.dummyBallForMultiplayer.ballState == DummyBallForMultiplayer.DummyBallState.MOVING)
                {
                    float localX = Remap(BallManager.instance.dummyBallForMultiplayer.gameObject.transform.localPosition.x, -(GameManager.instance.HORIZONTAL_SIZE / 2f), (GameManager.instance.HORIZONTAL_SIZE / 2f), -(opponentScreen_HORIZONTAL_SIZE_3D / 2f), (opponentScreen_HORIZONTAL_SIZE_3D / 2f));
                    float localY = Remap(BallManager.instance.dummyBallForMultiplayer.gameObject.transform.localPosition.y, -(GameManager.instance.VERTICAL_SIZE / 2f), (GameManager.instance.VERTICAL_SIZE / 2f), -(opponentScreen_VERTICAL_SIZE_3D / 2f), (opponentScreen_VERTICAL_SIZE_3D / 2f));
                    ball_VP.transform.localPosition = new Vector3(opponentGameScreenPos.x + localX, opponentGameScreenPos.y + localY, ball_VP.transform.localPosition.z);
                }
            }
        }


        // The counter is checked before it is incremented, so the first poll happens on frame 102
        // and then every 101 frames.
        if (counter > 100)
        {
            GetAllInvitations();
            counter = 0;
        }
        counter++;
    }

    public bool GetCurrentAnimationIdle()
    {
        return batsmanAnimation.IsPlaying("Idle");
    }

    /// <summary>
    /// Playback time of the clip in seconds, as held by Unity's AnimationState.
    /// </summary>
    public float GetShot1Time()
    {
        return batsmanAnimation["Shot1"].time;
    }

    public float GetShot2Time()
    {
        return batsmanAnimation["Shot2"].time;
    }

    public float GetShot3Time()
    {
        return batsmanAnimation["Shot3"].time;
    }

    public float GetShot4Time()
    {
        return batsmanAnimation["Shot4"].time;
    }


    void OnEnable()
    {

    }

    void OnDisable()
    {

    }


    public void SendData(byte[] data)
    {




    }


}
