using UnityEngine;
using System.Collections;

/// <summary>
/// The virtual opponent's bat in the small opponent view. When the opponent's ball reaches it, the
/// opponent plays a random shot and scores random runs, where 0 is out.
/// </summary>
public class OpponentBat : MonoBehaviour
{
    public static OpponentBat instance = null;

    public enum ShotType
    {
        SHOT_1 = 0,
        SHOT_2,
        SHOT_3,
        SHOT_4,
        NONE,
    }

    [HideInInspector]
    public ShotType currentShot = ShotType.NONE;

    private int[] possibleRuns = { 0, 1, 1, 2, 4, 4, 6 };

    void Awake()
    {
        instance = this;
    }

    void OnTriggerEnter(Collider c)
    {
        OpponentBall ball = OpponentBallManager.instance.opponentBall;
        if (c.gameObject != ball.gameObject || ball.ballState != OpponentBallManager.OpponentBallState.MOVING)
        {
            return;
        }

        // The shot is chosen before the coroutine's first yield, so currentShot is set below.
        MultiplayerManager.instance.StartCoroutine(MultiplayerManager.instance.PlayRandomOpponentBatsmanShot());
        // Stops ball_VP from following the dummy ball, so the hit flight below can move it.
        BallManager.instance.dummyBallForMultiplayer.ballState = DummyBallForMultiplayer.DummyBallState.IDLE;

        Vector3 direction = Vector3.right;
        if (currentShot == ShotType.SHOT_1)
        {
            direction = new Vector3(1f, 1f, 0f);
        }
        else if (currentShot == ShotType.SHOT_3)
        {
            direction = new Vector3(1f, -1f, 0f);
        }
        // 1.5 view widths away, so the ball leaves the opponent view and OpponentBall resets it.
        OpponentBallManager.instance.ballHitPos = ball.transform.localPosition;
        OpponentBallManager.instance.ballResultTarget = OpponentBallManager.instance.ballHitPos + direction.normalized * (MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D * 1.5f);
        ball.ballState = OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT;

        int runs = possibleRuns[Random.Range(0, possibleRuns.Length)];
        MultiplayerManager.instance.opponentLevelScore += runs;
        OpponentBallManager.instance.runsText.text = MultiplayerManager.instance.opponentLevelScore.ToString();
        StartCoroutine(ShowRuns(runs));
    }

    /// <summary>
    /// OpponentBall's flight takes 0.5 s. The number shows for a second after it.
    /// </summary>
    IEnumerator ShowRuns(int runs)
    {
        yield return new WaitForSeconds(0.5f);
        OpponentBallManager.instance.ShowRunTextAnimation(runs);
        yield return new WaitForSeconds(1f);
        OpponentBallManager.instance.numberToAnimate.gameObject.SetActive(false);
    }
}
