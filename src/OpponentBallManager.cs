/*
 * Holds the opponent side's ball state and shared positions as a singleton that OpponentBall reads
 * each frame. The enums name the ball states and bowling types. Start seeds the ball's curve
 * points. ShowRunTextAnimation shows a result and resets the ball for the next delivery.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentBallManager : MonoBehaviour
{

    public OpponentBall opponentBall;
    public Text numberToAnimate;
    public static OpponentBallManager instance = null;
    public Text runsText;
    public enum OpponentBallState
    {
        IDLE, MOVING, MOVING_AFTER_HIT, NONE
    }
    public enum BOWLING_TYPE
    {
        FAST, FAST_MEDIUM, MEDIUM_FAST, MEDIUM, MEDIUM_SLOW, SLOW_MEDIUM, SLOW, SPIN, RANDOM, NONE
    }
    [HideInInspector]
    public BOWLING_TYPE bowlingType = BOWLING_TYPE.SLOW_MEDIUM;
    [HideInInspector]
    public float
    decrementFactor = -999f;
    private Vector3 preAnimP0_Left = new Vector3(0, 0, 0);
    private Vector3 preAnimP1_Left = new Vector3(Screen.width / 2f, 0, 0);
    private Vector3 preAnimP0_Right = new Vector3(Screen.width, 0, 0);
    private Vector3 preAnimP1_Right = new Vector3(Screen.width / 2f, 0, 0);
    private Vector3 preAnimP2_Left;
    private Vector3 preAnimP2_Right;
    [HideInInspector]
    public Color currentColor;
    [HideInInspector]
    public bool isRunsUpdatedForCurrentBall;
    [HideInInspector]
    public bool shouldMoveDownwards;
    [HideInInspector]
    public float MOVE_DOWN_DISTANCE;
    [HideInInspector]
    public Vector3 ballHitPos;
    [HideInInspector]
    public Vector3 ballResultTarget;
    [HideInInspector]
    public bool isScoringDone;
    [HideInInspector]
    public int numOfOvers;
    /// <summary>
    /// Linear map from one range to another: Remap(5, 0, 10, 100, 200) gives 5/10 * 100 + 100 =
    /// 150. If from1 equals to1, the float division yields an infinite or NaN result.
    /// </summary>
    public float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
    void Awake()
    {
        instance = this;
        opponentBall.ballState = OpponentBallManager.OpponentBallState.NONE;


    }
    // Use this for initialization
    void Start()
    {
        // The points run from the screen's left edge, through the middle x, to the ball's home.
        // Start runs after every Awake in the loaded scene, so ballOriginalPos is already set.
        opponentBall.preAnimP0 = new Vector3(0, 0, 0);
        opponentBall.preAnimP1 = new Vector3(Screen.width / 2f, 0, 0);
        opponentBall.preAnimP2 = opponentBall.ballOriginalPos;

    }
    void OnEnable()
    {

    }
    public void Reset()
    {
        opponentBall.ballState = OpponentBallManager.OpponentBallState.NONE;
    }
    public void ShowRunTextAnimation(int AwardScore)
    {
        if (AwardScore == 0) //this is out
        {
            numberToAnimate.text = "OUT";
        }
        else
        {
            // Any nonzero score is shown as its number, for example 4 shows "4".
            numberToAnimate.text = AwardScore.ToString();
        }

        numberToAnimate.gameObject.SetActive(true);
        // Resetting the ball here ends any flight after a hit, so each shown result closes the
        // current delivery.
        instance.opponentBall.Init();
    }
}
