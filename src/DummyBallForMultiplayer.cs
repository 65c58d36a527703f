using UnityEngine;

public class DummyBallForMultiplayer : MonoBehaviour
{
    public enum DummyBallState
    {
        IDLE,
        MOVING,
    }

    public DummyBallState ballState;
    [HideInInspector]
    public Vector3 ballOriginalPos, preAnimP0, preAnimP1, preAnimP2, hitTargetPos;
    private float moveDownTimer;
    private float i, hitProgress;
    private Vector3 ballingEndPoint;
    private bool isTuppaDone;

    private float ballSpeed = 1.0f;
    private float CONST_DELTA_TIME = 0.0165f, BALL_VELOCITY_REDUCING_CONST = 0.165f, facIncre = 0.1f;

    [HideInInspector]
    public Rigidbody rigidBody;
    [HideInInspector]
    public Vector3 ballVelocity;

    [HideInInspector]
    public bool cleanBold;
    private int counter;

    private float decFactor = 0.02f;
    private const float DEC_FACTOR = 0.02f;

    private float forceInX;
    private float forceInY;
    private bool bounced;
    private float rotationAmount;
    private float elapsedTime;

    private void Awake()
    {
        // Start x is one unit past half the view width, while y and z keep their scene values. For
        // example, a HORIZONTAL_SIZE of 32 gives x 17.
        ballOriginalPos = new Vector3(GameManager.instance.HORIZONTAL_SIZE / 2.0f + 1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
    }

    public void SetValues(float constDeltaTime, float velocityReducingConst)
    {
        CONST_DELTA_TIME = constDeltaTime;
        BALL_VELOCITY_REDUCING_CONST = velocityReducingConst;
    }

    public void Init() 
    {
        i = hitProgress = 0.0f;
        bounced = false;
        gameObject.transform.localPosition = ballOriginalPos;
        moveDownTimer = 0.0f;
        ballState = DummyBallState.IDLE;
        isTuppaDone = false;
        ballVelocity = Vector3.zero;
        elapsedTime = 0.0f;
    }


    private void Update()
    {
        if (GameManager.instance.isGamePaused)
        {
            return;
        }

        if (ballState == DummyBallState.IDLE)
        {
            elapsedTime = 0.0f;
        }
        else if (ballState == DummyBallState.MOVING)
        {
            elapsedTime += Time.deltaTime;
            // Lerp clamps the fraction at 1, so after timeToTravel seconds the ball rests at
            // finalBallEndPos until a reset.
            transform.position = Vector3.Lerp(BallManager.instance.currentBallLeft.ballOriginalPos, BallManager.instance.finalBallEndPos, elapsedTime / BallManager.instance.currentBallLeft.timeToTravel);
            // The reset fires once x drops below minus half the width minus 5. For example, a
            // width of 32 gives -21.
            if (transform.localPosition.x < -(GameManager.instance.HORIZONTAL_SIZE / 2.0f + 5.0f))
            {
                Init();
            }
        }
    }
}
