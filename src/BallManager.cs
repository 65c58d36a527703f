using UnityEngine;

/// <summary>
/// Scene-wide singleton that holds the delivery's shared state: the ball states, the bowling type
/// of the over and its speed, the spots and targets the ball moves between, and the strike count.
/// </summary>
public class BallManager : MonoBehaviour
{
    public static BallManager instance = null;

    public enum BallState
    {
        PRE_ANIM,
        CIRCULAR_PROGRESS,
        MOVING,
        MOVING_AFTER_HIT,
        IDLE,
    }

    // The same list as OpponentBallManager.BOWLING_TYPE. RANDOM and NONE are never bowled.
    public enum BOWLING_TYPE
    {
        FAST, FAST_MEDIUM, MEDIUM_FAST, MEDIUM, MEDIUM_SLOW, SLOW_MEDIUM, SLOW, SPIN, RANDOM, NONE
    }

    // km/h for each real bowling type, in BOWLING_TYPE order.
    private float[] bowlingSpeeds = { 145f, 135f, 125f, 120f, 110f, 100f, 90f, 80f };

    [HideInInspector]
    public BOWLING_TYPE bowlingType = BOWLING_TYPE.MEDIUM;

    public Ball currentBallLeft;
    public DummyBallForMultiplayer dummyBallForMultiplayer;
    public GameObject testBall;
    public GameObject tuppaLine;
    public Transform ballSpot1, ballSpot2, ballSpot3;

    [HideInInspector]
    public Vector3 finalBallEndPos, ballHitPos, ballResultTarget;
    [HideInInspector]
    public bool isRunsUpdatedForCurrentBall, isScoringDone;
    [HideInInspector]
    public int numOfOvers, strikeBallCount;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Picks one of the real types at random. The int Range excludes RANDOM and everything after it.
    /// </summary>
    public BOWLING_TYPE GetNewBowlingType()
    {
        return (BOWLING_TYPE)Random.Range(0, (int)BOWLING_TYPE.RANDOM);
    }

    /// <summary>
    /// Speed in km/h, from 145 for FAST down to 80 for SPIN. RANDOM and NONE count as 120.
    /// </summary>
    public float GetBowlingSpeed(BOWLING_TYPE type)
    {
        if (type >= BOWLING_TYPE.RANDOM)
        {
            return 120f;
        }
        return bowlingSpeeds[(int)type];
    }

    /// <summary>
    /// The factor Ball scales its step by: 1 at 120 km/h, so 145 gives about 1.21 and 80 about 0.67.
    /// </summary>
    public float GetActualBallSpeed(float kmph)
    {
        return kmph / 120f;
    }
}
