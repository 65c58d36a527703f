/*
 * Runs the batter's legacy Animation component and the swing it plays on a click. Awake sets each
 * clip's wrap mode and speed and starts the looping idle. A left click during an unpaused game
 * starts the Hit coroutine, which restarts the clip for currentShot, queues Reverse and then Idle,
 * and sets batState to HIT; ResetBat later sets it back to READY_TO_HIT. In multiplayer mode each
 * SelectShot method also writes an 'S' marker and the shot index into a two-byte buffer. Update
 * restarts Idle whenever no clip is playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BatsManManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, overwritten by each Awake, so the most recently awakened instance wins.
    /// </summary>
    public static BatsManManager instance = null;
    /// <summary>
    /// Chooses which clip Hit replays. NONE falls back to SHOT_2, and SHOT_4 matches no branch in
    /// Hit, so no shot clip plays for it.
    /// </summary>
    public ShotType currentShot;

    public GameObject bat;
    public GameObject batTip;
    float rotationAngle;
    public GameObject batsman;
    Animation animation;
    /// <summary>
    /// Set to HIT by Hit and back to READY_TO_HIT by ResetBat.
    /// </summary>
    public BatState batState = BatState.NONE;

    // this array is used to store the shot number to send to the other player
    private byte[] data = new byte[2];

    public enum BatState
    {
        READY_TO_HIT,
        HIT,
        NONE,
    }

    public enum ShotType
    {
        SHOT_1 = 0,
        SHOT_2,
        SHOT_3,
        SHOT_4,
        NONE,
    }

    void Awake()
    {
        instance = this;
        // The batsman object must carry an Animation component with clips named Idle, Shot1,
        // Shot2, Shot3 and Reverse, because the lines below index them by name.
        animation = batsman.GetComponent<Animation>();
        currentShot = ShotType.SHOT_2;

        //set the animations to wrap mode
        animation["Idle"].wrapMode = WrapMode.Loop;
        animation["Shot1"].wrapMode = WrapMode.Once;
        animation["Shot2"].wrapMode = WrapMode.Once;
        animation["Shot3"].wrapMode = WrapMode.Once;
        animation["Reverse"].wrapMode = WrapMode.Once;

        // reduce the speed of the idle animation, increase the speed of the hit animations
        animation["Idle"].speed = 0.8f;
        animation["Shot1"].speed = 1.2f;
        animation["Shot2"].speed = 1.2f;
        animation["Shot3"].speed = 1.2f;
        animation["Reverse"].speed = 1.2f;
        // Idle loops, so it keeps running until a shot clip replaces it.
        PlayIdleAnimation();
    }


    /// <summary>
    /// Case 4 is the same blue that GetBatsManColor returns, so about one roll in five gives the
    /// opponent the player's colour. The final return after the switch is the same blue again.
    /// </summary>
    public Color GetOpponentBatsManColor()
    {
        // Integer Random.Range excludes its upper bound, so this rolls 1 to 5.
        switch (Random.Range(1, 6))
        {
            case 1:
                return new Color(120.0f / 255.0f, 0.0f, 0.0f, 1.0f);
            case 2:
                return new Color(0.0f, 101.0f / 255.0f, 0.0f, 1.0f);
            case 3:
                return new Color(60.0f / 255.0f, 60.0f / 255.0f, 60.0f / 255.0f, 1.0f);
            case 4:
                return new Color(0.0f, 122.0f / 255.0f, 203.0f / 255.0f, 1.0f);
            case 5:
                return new Color(1.0f, 99.0f / 255.0f, 66.0f / 255.0f, 1.0f);
        }
        return new Color(0.0f, 122.0f / 255.0f, 203.0f / 255.0f, 1.0f);
    }

    public Color GetBatsManColor()
    {
        return new Color(0.0f, 122.0f / 255.0f, 203.0f / 255.0f, 1.0f);
    }

    void OnEnable()
    {
        PlayIdleAnimation();
    }

    public void PlayIdleAnimation()
    {
        animation.Play("Idle");
    }

    /// <summary>
    /// Gives the clip's current playback time in seconds. It only tracks a swing while that clip is
    /// playing.
    /// </summary>
    public float GetShot1Time()
    {
        return animation["Shot1"].time;
    }

    public float GetShot2Time()
    {
        return animation["Shot2"].time;
    }

    /// <summary>
    /// Returns true while Idle is playing. It does not return which clip is playing.
    /// </summary>
    public bool GetCurrentAnimation()
    {
        return animation.IsPlaying("Idle");
    }


    /// <summary>
    /// Play stops the other clips in its layer and restarts Shot1. PlayQueued then starts Reverse
    /// only after the clips already playing have finished.
    /// </summary>
    public void SelectShot1()
    {
        Debug.LogError("SelectShot1");
        currentShot = BatsManManager.ShotType.SHOT_1;
        // Only this shot also makes its clip the component's default clip.
        animation.clip = animation.GetClip("Shot1");
        animation.Play("Shot1");
        animation.PlayQueued("Reverse");
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            // Byte 0 is the 'S' marker and byte 1 is the shot index, which matches the ShotType
            // value (0, 1 or 2).
            data[0] = (byte)'S';
            data[1] = 0;
        }
    }

    public void SelectShot2()
    {
        Debug.LogError("SelectShot2");
        currentShot = BatsManManager.ShotType.SHOT_2;
        animation.Play("Shot2");
        animation.PlayQueued("Reverse");
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            data[0] = (byte)'S';
            data[1] = 1;
        }
    }

    public void SelectShot3()
    {
        currentShot = BatsManManager.ShotType.SHOT_3;
        animation.Play("Shot3");
        animation.PlayQueued("Reverse");
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            data[0] = (byte)'S';
            data[1] = 2;
        }
    }

    /// <summary>
    /// Traced for SHOT_1: Stop, then Shot1 plays, Reverse is queued, and Idle is queued after it,
    /// giving Shot1, Reverse, Idle. The coroutine finishes after a single frame.
    /// </summary>
    public IEnumerator Hit()
    {
        // Stopping every clip first means a fresh click restarts the swing from frame zero.
        animation.Stop();

        if (currentShot == ShotType.SHOT_1)
        {
            SelectShot1();
        }
        else if (currentShot == ShotType.NONE || currentShot == ShotType.SHOT_2)
        {
            SelectShot2();
        }
        else if (currentShot == ShotType.SHOT_3)
        {
            SelectShot3();
        }
        batState = BatState.HIT;
 
        // Queued after Reverse, so Idle resumes only once the full swing has finished.
        animation.PlayQueued("Idle");
 
 
        yield return null;
    }

    public void HitShot()
    {
        // Clicks or UI calls made while the game is paused start no swing.
        if (!GameManager.instance.isGamePaused)
        {
            StartCoroutine(Hit());
        }
    }

    public void ResetBat()
    {
        batState = BatState.READY_TO_HIT;
    }


    void Start()
    {
        // Takes X from GameManager and keeps the batter's current local Y and Z.
        batsman.transform.localPosition = new Vector3(GameManager.instance.BATSMAN_X_POS, batsman.transform.localPosition.y, batsman.transform.localPosition.z);
    }

    void Update()
    {
        // Restarts idle after a once-only clip ends with nothing queued. This check runs before
        // the pause check, so it also happens while the game is paused.
        if (!animation.isPlaying)
        {
            animation.Play("Idle");
        }


        if (GameManager.instance.isGamePaused)
            return;

        // Reacts only in the frame the left button goes down, and only during play.
        if (Input.GetMouseButtonDown(0) && GameManager.instance.isInGame)
        {
            HitShot();
        }
    }

    public void SetBatsmanPosition(GameObject positionImage)
    {
        // Copies the X of the image's RectTransform position into the batter's local X and keeps
        // its Y and Z.
        batsman.transform.localPosition = new Vector3(positionImage.GetComponent<Image>().rectTransform.position.x, batsman.transform.localPosition.y, batsman.transform.localPosition.z);
    }


}
