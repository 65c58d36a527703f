/*
 * Moves the opponent's ball on the opponent screen. OpponentBallManager sets the state, start
 * point and target. In MOVING_AFTER_HIT, Update carries the ball from the manager's ballHitPos
 * toward ballResultTarget. Once the ball leaves the opponent screen rectangle held by
 * MultiplayerManager, Init puts it back at ballOriginalPos in the IDLE state. Init is also called
 * by the manager when a run result is shown.
 */
using UnityEngine;

public class OpponentBall : MonoBehaviour
{

    public OpponentBallManager.OpponentBallState ballState;
    [HideInInspector]
    public Vector3 ballOriginalPos;
    private float moveDownTimer;
    [HideInInspector]
    public Vector3 preAnimP0;
    [HideInInspector]
    public Vector3 preAnimP1;
    [HideInInspector]
    public Vector3 preAnimP2;
    private float preAnimTime, ballSpeed = 1;
    [HideInInspector]
    public const float MOVE_DOWN_TIME_LENGTH = 5f;
    [HideInInspector]
    public float deltaYPos;
    private float CONST_DELTA_TIME = 0.0165f, BALL_VELOCITY_REDUCING_CONST = 0.165f, facIncre = 0.1f, decFactor = 0.02f;
    private float i, hitProgress;
    private BoxCollider box;
    private Vector3 ballingEndPoint;
    private bool isTuppaDone;

    public GameObject trail;
    [HideInInspector]
    public Rigidbody rigidBody;
    public Vector3 ballVelocity;
    [HideInInspector]
    public bool cleanBold = false; //see if ball passes through middle of the stump area
    int counter;
    Vector3 bowlingPart1_P0;
    Vector3 bowlingPart1_P1;
    Vector3 bowlingPart1_P2;
    Vector3 bowlingPart2_P0;
    Vector3 bowlingPart2_P1;
    Vector3 bowlingPart2_P2;
    private const float DEC_FACTOR = 0.02f;
    private float forceInX, forceInY, rotationAmount;
    private bool bounced = false;
    void Awake()
    {
        // Home x is half of GameManager's HORIZONTAL_SIZE plus one unit; with size 10 that gives x
        // = 6. The y and z values are kept from the scene placement.
        ballOriginalPos = new Vector3((GameManager.instance.HORIZONTAL_SIZE / 2) + 1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

    }
    void OnCollisionEnter(Collision c)
    {
    }

    /// <summary>
    /// Resets progress, the flags and the counter, hides the trail and returns the ball home in the
    /// IDLE state, ready for the next delivery.
    /// </summary>
    public void Init()
    {
        i = 0f;
        hitProgress = 0f;
        cleanBold = false;
        ballState = OpponentBallManager.OpponentBallState.IDLE;
        trail.SetActive(false);
        preAnimTime = 0f;
        moveDownTimer = 0f;
        isTuppaDone = false;
        this.gameObject.transform.localPosition = ballOriginalPos;
        counter = 0;
        bounced = false;
    }

    void Update()
    {
        // While paused, hitProgress does not advance, so the flight resumes where it stopped.
        if (GameManager.instance.isGamePaused)
        {
            return;
        }
        if(ballState == OpponentBallManager.OpponentBallState.MOVING)
        {
        }
        else if (ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT)
        {
            //it is handled here
            hitProgress += Time.deltaTime * 100 / 50;
            // hitProgress grows by 2 per second, so the ball reaches ballResultTarget in 0.5 s. Lerp
            // clamps hitProgress above 1, which holds the ball at the target.
            transform.localPosition = Vector3.Lerp(OpponentBallManager.instance.ballHitPos, OpponentBallManager.instance.ballResultTarget, hitProgress);
            // Checks the ball against a rectangle centred on opponentGameScreenPos with
            // half-widths of the 3D screen sizes. With a centre x of 0 and a horizontal size of 8,
            // any x outside -4 to 4 counts as out.
            if (transform.localPosition.x > (MultiplayerManager.instance.opponentGameScreenPos.x + MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D / 2) ||
                transform.localPosition.y < (MultiplayerManager.instance.opponentGameScreenPos.y - MultiplayerManager.instance.opponentScreen_VERTICAL_SIZE_3D / 2) ||
                transform.localPosition.y > (MultiplayerManager.instance.opponentScreen_VERTICAL_SIZE_3D / 2 + MultiplayerManager.instance.opponentGameScreenPos.y) ||
               transform.localPosition.x < (MultiplayerManager.instance.opponentGameScreenPos.x - MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D / 2))
            {
                // Init also zeroes hitProgress, so the next hit starts from the beginning of the
                // lerp.
                Init();
            }
        }
    }
}
