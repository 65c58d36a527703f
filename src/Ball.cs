/*
 * Runs one delivery at a time as a state machine that Update steps through using ballState. Init
 * sets up each ball and sets PRE_ANIM. Update then moves to CIRCULAR_PROGRESS, where the ball is
 * held at its start point until a one-second coroutine lets ShootBall fire it. MOVING carries the
 * ball toward the batter and counts a strike if it passes the left edge. MOVING_AFTER_HIT flies a
 * struck ball to its target, then GetReadyForNextBall waits for scoring before calling Init again.
 * Outs come from the stump trigger or from three strikes, and both go through UserOut.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Ball : MonoBehaviour
{

    /// <summary>
    /// Update reads this every frame to pick its branch. GetReadyForNextBall and EndMultiplayerMode
    /// set it to IDLE, which makes Update do nothing.
    /// </summary>
    public BallManager.BallState ballState;

    /// <summary>
    /// Set once in Awake. Every delivery starts from here, and the ball is pinned here while it
    /// waits to be shot.
    /// </summary>
    [HideInInspector]
    public Vector3 ballOriginalPos;

    /// <summary>
    /// Must be true for the stump trigger to count as an out.
    /// </summary>
    public bool ShouldDetectCollisionWithStump;

    float moveDownTimer;

    [HideInInspector]
    public Vector3 preAnimP0;
    [HideInInspector]
    public Vector3 preAnimP1;
    [HideInInspector]
    public Vector3 preAnimP2;

    [HideInInspector]
    public Vector3 hitTargetPos;

    private float preAnimTime;

    [HideInInspector]
    public const float MOVE_DOWN_TIME_LENGTH = 5f;

    [HideInInspector]
    public float deltaYPos;

    float ballSpeed = 1f;
    /// <summary>
    /// These defaults are replaced in Init by the same base numbers times the current ball speed.
    /// CalculatePitchPoint uses them as the step length and the per-step fall in velocity.
    /// </summary>
    float CONST_DELTA_TIME = 0.0165f;
    float BALL_VELOCITY_REDUCING_CONST = 0.165f;

    float facIncre = 0.1f;

    float i;
    /// <summary>
    /// Reset to 0 in Init. Drives the lerp of a struck ball, where 1 means it has reached its
    /// target.
    /// </summary>
    float hitProgress;

    BoxCollider box;

    Vector3 ballingEndPoint;

    bool isTuppaDone;

    public GameObject trail;

    [HideInInspector]
    public Rigidbody rigidBody;
    Vector3 ballVelocity;

    private float decFactor = 0.02f;

    /// <summary>
    /// Set when the batter is out. It blocks a second stump out and stops a strike being counted
    /// for the same ball. Init clears it.
    /// </summary>
    [HideInInspector]
    public bool cleanBold;

    /// <summary>
    /// Holds 0 while waiting. IncrementCounter sets it to 55 after one second, which passes the
    /// greater-than-50 check that shoots the ball.
    /// </summary>
    private int counter;

    private Vector3 bowlingPart1_P0;
    private Vector3 bowlingPart1_P1;
    private Vector3 bowlingPart1_P2;

    private Vector3 bowlingPart2_P0;
    private Vector3 bowlingPart2_P1;
    private Vector3 bowlingPart2_P2;

    private const float DEC_FACTOR = 0.02f;

    private float forceInX;
    private float forceInY;
    private bool bounced;
    private float rotationAmount;
    /// <summary>
    /// Nineteen fixed vertical velocities, used in real-time multiplayer instead of Random.Range.
    /// </summary>
    private float[] randomValues = { -4.5f, -3.5f, -3f, -2.5f, -2f, -1.5f, -1f, -0.5f, -4f, -3.2f, -2.1f, -4.1f, -4.6f, -3.8f, -2f, -2.9f, -3.7f, -3.2f, -4.1f };
    /// <summary>
    /// Makes sure IncrementCounter starts only once per wait. PRE_ANIM and ShootBall clear it.
    /// </summary>
    private bool isIncrementCounterRoutineStarted;
    [HideInInspector]
    public float timeToTravel = 1.5f;
    [HideInInspector]
    public float elapsedTime;

    void Awake ()
    {
        // The start point sits one unit past the right edge. For example, with HORIZONTAL_SIZE 20
        // the x is 11, while the local y and z are kept.
        ballOriginalPos = new Vector3(GameManager.instance.HORIZONTAL_SIZE / 2f + 1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
    }

    /// <summary>
    /// Makes the batter out. In multiplayer it shows a new-batter notice and, in real time, sends a
    /// two-byte 'R' message. Otherwise it offers a revive after one second.
    /// </summary>
    public void UserOut ()
    {
        cleanBold = true;

        SoundManager.instance.PlayOutSound();

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            GameManager.instance.ShowIngameNotification("New Batter", 1f);

            if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                byte[] buffer = new byte[2];
                buffer[0] = (byte)'R';
                buffer[1] = 0;
                MultiplayerManager.instance.SendData(buffer);
            }
        }
        else
        {
            StartCoroutine(ShowReviveOnCleanBold());
        }
    }

    void OnTriggerEnter (Collider c)
    {
        // An out needs all of these: stump detection on, a collider named "Stump", no earlier out
        // on this ball, and a ball that has not been hit. Checking cleanBold stops several stump
        // colliders from scoring the same out twice.
        if (ShouldDetectCollisionWithStump && c.gameObject.name.Equals("Stump") && !cleanBold && ballState != BallManager.BallState.MOVING_AFTER_HIT)
        {
            SoundManager.instance.PlayStumpSFX();

            UserOut();
        }
    }

    IEnumerator ShowReviveOnCleanBold ()
    {
        yield return new WaitForSeconds(1f);

        DotsManager.instance.ShowRevive();
    }

    void OnCollisionEnter(Collision c)
    {
    }

    public void Init ()
    {
        // In multiplayer the session ends once all balls are used. For example, 2 overs allow 12
        // balls, so when Init is called with 12 already played, the game ends instead of bowling.
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER && ScoreManager.instance.numOfBallPlayedinSession >= (MultiplayerManager.instance.numOfOversTobePlayed * 6))
        {
            StartCoroutine(EndMultiplayerMode());

            return;
        }

        if (!GameManager.instance.isNoWicketActive)
        {
            GameManager.instance.RepositionWicketPoint();
        }

        ScoreManager.instance.UpdateOversOnScoreboard();

        i = 0;
        hitProgress = 0;

        cleanBold = false;

        BallManager.instance.isRunsUpdatedForCurrentBall = false;

        trail.SetActive(false);

        // The count is checked before it is raised, so balls 0, 6, 12 and so on each open a new
        // over. The very first ball raises numOfOvers and picks a bowling type.
        if (ScoreManager.instance.numOfBallPlayedinSession % 6 == 0)
        {
            BallManager.instance.numOfOvers++;

            BallManager.instance.bowlingType = BallManager.instance.GetNewBowlingType();
        }

        ScoreManager.instance.numOfBallPlayedinSession++;

        preAnimTime = 0;

        moveDownTimer = 0;     

        ballState = BallManager.BallState.PRE_ANIM;

        float ballSpeedInKMPH = BallManager.instance.GetBowlingSpeed(BallManager.instance.bowlingType);

        ballSpeed = BallManager.instance.GetActualBallSpeed(ballSpeedInKMPH);

        // Both trajectory constants grow with speed. For example, a ballSpeed of 2 gives a step of
        // 0.033 and a fall of 0.33 per step.
        CONST_DELTA_TIME = 0.0165f * ballSpeed;

        BALL_VELOCITY_REDUCING_CONST = 0.165f * ballSpeed;

        //send the copy of this to opponent

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            // The multiplayer dummy ball gets the same step constants, so its flight matches this
            // one.
            BallManager.instance.dummyBallForMultiplayer.SetValues(CONST_DELTA_TIME,BALL_VELOCITY_REDUCING_CONST);
        }


        BallManager.instance.isScoringDone = false;

        if (RingManager.instance != null)
            RingManager.instance.ResetRing();

        isTuppaDone = false;
    }

    void Start ()
    {
        
    }

    void OnEnable()
    {
    }

    private float GetRandomValue ()
    {
        // The index depends only on the session ball count. Mathf.Abs keeps it non-negative,
        // because C# % keeps the sign of a negative count. For example, ball 20 gives 20 % 19 = 1,
        // so the value is -3.5.
        int index = Mathf.Abs(ScoreManager.instance.numOfBallPlayedinSession % randomValues.Length);

        return randomValues[index];
    }

    IEnumerator CalculatePitchPoint ()
    {
        // The horizontal velocity scales with how far the start point is from the batter. For
        // example, a gap of 37 gives a vx of -31.
        float posDiff = ballOriginalPos.x - BatsManManager.instance.batsman.transform.localPosition.x;

        if (!MultiplayerManager.instance.isRealTimeMultiplayerOn)
        {
            // The integer overload of Random.Range leaves out its maximum, so the vertical
            // velocity here is a whole number from -5 to -1.
            ballVelocity = new Vector3((posDiff / 37f) * -31f, Random.Range(-5, 0), 0);
        }
        else
        {
            ballVelocity = new Vector3((posDiff / 37f) * -31f, GetRandomValue(), 0);
        }

        yield return null;
        yield return null;
        yield return null;

        Vector3 velocity = ballVelocity;

        int count = 0;

        BallManager.instance.testBall.SetActive (true);

        BallManager.instance.testBall.transform.localPosition = ballOriginalPos;

        // The whole trajectory is simulated within one frame using the hidden test ball. It moves
        // one step at a time, and gravity is taken off after each step, until the ball drops to
        // -3.5 or 1000 steps pass.
        while (BallManager.instance.testBall.transform.localPosition.y > -3.5f && count < 1000)
        {
            BallManager.instance.testBall.transform.Translate (CONST_DELTA_TIME * velocity);

            velocity.y -= BALL_VELOCITY_REDUCING_CONST;

            count++;
        }

        // The ball is snapped to exactly -3.5, since the last step may have gone below it. That
        // point is then passed to the ring as the bounce point.
        BallManager.instance.testBall.transform.localPosition = new Vector3 (BallManager.instance.testBall.transform.localPosition.x, -3.5f, BallManager.instance.testBall.transform.localPosition.z);

        RingManager.instance.FixTuppaPoint (BallManager.instance.testBall.transform.localPosition);

        BallManager.instance.testBall.SetActive (false);

        yield return null;
    }
    
    /// <summary>
    /// Holds off the shot for one second. It sets the counter to 55, which clears the
    /// greater-than-50 check in Update.
    /// </summary>
    IEnumerator IncrementCounter() {
        counter = 0;
        isIncrementCounterRoutineStarted = true;
        yield return new WaitForSeconds(1f);
        counter = 55;
    }

    IEnumerator GotoCircularState()
    {
        yield return new WaitForSeconds(2);
        ballState = BallManager.BallState.CIRCULAR_PROGRESS;
    }

    void Update ()
    {
        // While paused, no branch runs and the ball stays frozen. Coroutines that are already
        // running still go on.
        if (GameManager.instance.isGamePaused)
        {
            return;
        }

        // This runs for only one frame, because it changes the state straight away. It resets the
        // bat and starts the pitch-point calculation.
        if (ballState == BallManager.BallState.PRE_ANIM)
        {
                    isIncrementCounterRoutineStarted = false;
                    ballState = BallManager.BallState.CIRCULAR_PROGRESS;

                    BallManager.instance.isScoringDone = false;

                    BatsManManager.instance.ResetBat();

                    StartCoroutine(CalculatePitchPoint());

                    counter = 0;
        }
        else if (ballState == BallManager.BallState.CIRCULAR_PROGRESS)
        {
            if (!isIncrementCounterRoutineStarted)
            {
                StartCoroutine(IncrementCounter());
            }
            // The position is reset every frame so the ball stays at its start point until it is
            // shot.
            gameObject.transform.localPosition = ballOriginalPos;

            if (counter > 50)
            {
                //send data to the opponent. tells him to shoot ball
                if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
                {
                    if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
                    {
                        // In real-time play only the MAJOR role shoots, and it tells the other
                        // side with a one-byte 'T'. On the other role, this branch keeps the ball
                        // waiting.
                        if (MultiplayerManager.instance.currentMultiplayerRole == MultiplayerManager.ROLE_TYPE.MAJOR)
                        {
                            //send a data to opponent to shoot the ball
                            byte[] buff = new byte[1];
                            buff[0] = (byte)'T';
                            MultiplayerManager.instance.SendData(buff);
                            ShootBall();
                        }
                    }
                    else
                    {
                        ShootBall();
                    }
                }
                else
                {
                    ShootBall();
                }
            }
        }
        else if (ballState == BallManager.BallState.MOVING)
        {
            elapsedTime += Time.deltaTime;
            // The ball moves in a straight line from start to end. Lerp clamps the fraction at 1,
            // so when elapsedTime reaches timeToTravel the ball sits at finalBallEndPos.
            transform.position = Vector3.Lerp(ballOriginalPos, BallManager.instance.finalBallEndPos, elapsedTime / timeToTravel);

            gameObject.transform.Rotate(Vector3.forward * rotationAmount);

            // A ball that passes 5 units beyond the left edge counts as a miss, unless it hit the
            // stump, which is already an out. With HORIZONTAL_SIZE 20, that is x < -15.
            if (transform.localPosition.x < -(GameManager.instance.HORIZONTAL_SIZE / 2f + 5))
            {
                if (!cleanBold)
                {
                    GameManager.instance.animatedTextStrike.SetActive(true);
                    // An unhit ball that gets past the batter counts as a strike. The count is
                    // shown right away on all three scoreboards.
                    BallManager.instance.strikeBallCount += 1;

                    ScoreManager.instance.Endless_strikesNumberText.text = BallManager.instance.strikeBallCount.ToString();
                    ScoreManager.instance.Missions_strikesNumberText.text = BallManager.instance.strikeBallCount.ToString();
                    ScoreManager.instance.Challenge_strikesNumText.text = BallManager.instance.strikeBallCount.ToString();

                    trail.SetActive(false);

                    // Three strikes make the batter out and reset the count to 0. The scoreboards
                    // show 3 until the delayed update changes them to 0 two seconds later.
                    if (BallManager.instance.strikeBallCount >= 3)
                    {
                        GameManager.instance.ShowIngameNotification("YOU ARE OUT", 2f);

                        BallManager.instance.currentBallLeft.UserOut();

                        BallManager.instance.strikeBallCount = 0;

                        StartCoroutine(UpdateStrikesBallsOnScoreboard());

                    }
                }
                MissionManager.instance.isThisFirstBall = false;
                // After a miss the next ball is set up at once, without waiting for scoring as a
                // hit ball does.
                Init();
            }
        }
        else if (ballState == BallManager.BallState.IDLE)
        {

        }
        else if (ballState == BallManager.BallState.MOVING_AFTER_HIT)
        {
            gameObject.transform.Rotate(Vector3.forward * rotationAmount);

            // hitProgress grows by 0.2 per second, so the ball reaches its target after 5 seconds.
            // Lerp clamps hitProgress above 1.
            hitProgress += (Time.deltaTime * (1f / 5f));
            transform.localPosition = Vector3.Lerp(BallManager.instance.ballHitPos, BallManager.instance.ballResultTarget, hitProgress);

            // The ball leaves play when it crosses the right edge, the top or bottom edge, or 5
            // units past the left edge. For the first three, it is parked 0.5 past that edge.
            if (gameObject.transform.localPosition.x > GameManager.instance.HORIZONTAL_SIZE / 2 || gameObject.transform.localPosition.y < -GameManager.instance.VERTICAL_SIZE / 2 || gameObject.transform.localPosition.y > GameManager.instance.VERTICAL_SIZE/2 || transform.localPosition.x < -(GameManager.instance.HORIZONTAL_SIZE/2 + 5)) {
                if (transform.localPosition.x > GameManager.instance.HORIZONTAL_SIZE / 2) {
                    transform.localPosition = new Vector3(GameManager.instance.HORIZONTAL_SIZE / 2 + 0.5f, transform.localPosition.y, transform.localPosition.z);
                }
                else if (transform.localPosition.y < -GameManager.instance.VERTICAL_SIZE / 2) {
                    transform.localPosition = new Vector3(transform.localPosition.x, -GameManager.instance.VERTICAL_SIZE / 2 - 0.5f, transform.localPosition.z);
                } else if (transform.localPosition.y > GameManager.instance.VERTICAL_SIZE / 2) {
                    transform.localPosition = new Vector3(transform.localPosition.x, GameManager.instance.VERTICAL_SIZE / 2 + 0.5f, transform.localPosition.z);
                }
                trail.SetActive(false);

                // GetReadyForNextBall sets IDLE at once. Without that, this branch would start a
                // new coroutine on every frame the ball stays out of bounds.
                StartCoroutine(GetReadyForNextBall());
            }
        }
    }

    /// <summary>
    /// The scoreboard refresh is delayed so the strike count stays visible for two seconds before
    /// the reset value is shown.
    /// </summary>
    IEnumerator UpdateStrikesBallsOnScoreboard()
    {
        yield return new WaitForSeconds(2f);
        ScoreManager.instance.Endless_strikesNumberText.text = BallManager.instance.strikeBallCount.ToString();
        ScoreManager.instance.Missions_strikesNumberText.text = BallManager.instance.strikeBallCount.ToString();
        ScoreManager.instance.Challenge_strikesNumText.text = BallManager.instance.strikeBallCount.ToString();
    }

    public void ShootBall()
    {
        isIncrementCounterRoutineStarted = false;
        // ballingEndPoint reflects the start x about the ring's x. For example, a start of 11 and
        // a ring at 5 give 5 - 6 = -1.
        float diffPaddingRing = ballOriginalPos.x - RingManager.instance.ring.rectTransform.position.x;
        float ypos = ballOriginalPos.y;
        // When the ring is to the right of its original spot, the end height is dropped by a
        // random amount of up to 2 units.
        if (RingManager.instance.ring.rectTransform.position.x > RingManager.instance.ORIGINAL_POS.x)
        {
            ypos = Random.Range(ballOriginalPos.y - 2, ballOriginalPos.y);
        }
        ballingEndPoint = new Vector3(RingManager.instance.ring.rectTransform.position.x - diffPaddingRing, ypos, ballOriginalPos.z);
        elapsedTime = 0.0f;
        ballState = BallManager.BallState.MOVING;
        trail.SetActive(true);

        // Whole milliseconds from 1250 to 1749, turned into seconds.
        timeToTravel = Random.Range(1250, 1750) / 1000f;

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            BallManager.instance.dummyBallForMultiplayer.ballState = DummyBallForMultiplayer.DummyBallState.MOVING;
        }

        OpponentBallManager.instance.opponentBall.ballState = OpponentBallManager.OpponentBallState.MOVING;

        //add some random to determinte the shot!
        float r = Random.Range(1, 300);
        Vector3 shotDirection;

        // r is a whole number from 1 to 299. Values 1 to 99 choose spot 1, 100 to 199 choose spot
        // 2, and 200 to 299 choose spot 3.
        if (r < 100)
        {
            shotDirection = BallManager.instance.ballSpot1.gameObject.transform.position - ballOriginalPos;
            BatsManManager.instance.currentShot = BatsManManager.ShotType.SHOT_1;
        }
        else if (r < 200)
        {
            shotDirection = BallManager.instance.ballSpot2.gameObject.transform.position - ballOriginalPos;
            BatsManManager.instance.currentShot = BatsManManager.ShotType.SHOT_2;
        }
        else
        {
            shotDirection = BallManager.instance.ballSpot3.gameObject.transform.position - ballOriginalPos;
            BatsManManager.instance.currentShot = BatsManManager.ShotType.SHOT_3;
        }

        // The end point lies 1.5 times HORIZONTAL_SIZE from the start, in the chosen direction.
        // For example, with HORIZONTAL_SIZE 20 that is 30 units away.
        BallManager.instance.finalBallEndPos = ballOriginalPos + (shotDirection.normalized * (GameManager.instance.HORIZONTAL_SIZE * 1.5f));

        counter = 0;

        // The spin is applied every frame around z, at a whole number of degrees from 5 to 29.
        rotationAmount = Random.Range (5, 30);

        bounced = false;

        // The dummy ball starts from this ball's position and uses the velocity from
        // CalculatePitchPoint.
        BallManager.instance.dummyBallForMultiplayer.gameObject.transform.localPosition = gameObject.transform.localPosition;
        BallManager.instance.dummyBallForMultiplayer.ballVelocity = ballVelocity;
    }

    IEnumerator EndMultiplayerMode()
    {
        // IDLE stops Update while the game-over screen waits for 1.5 seconds.
        ballState = BallManager.BallState.IDLE;
        yield return new WaitForSeconds(1.5f);
        DotsManager.instance.GameOver();
    }

    /// <summary>
    /// Waits up to 100 frames for the runs of this ball to be recorded. The loop stops either when
    /// the flag is set or when framesWaited reaches 100, so the check after it is met in both cases
    /// and Init follows.
    /// </summary>
    IEnumerator GetReadyForNextBall()
    {
        int framesWaited = 0;

        ballState = BallManager.BallState.IDLE;

        while (BallManager.instance.isRunsUpdatedForCurrentBall != true && framesWaited < 100)
        {
            framesWaited++;
            yield return null;
        }

        if (BallManager.instance.isRunsUpdatedForCurrentBall == true || framesWaited > 90)
        {
            ballState = BallManager.BallState.PRE_ANIM;

			MissionManager.instance.isThisFirstBall = false;

            Init ();
        }

        yield return null;
    }
}
