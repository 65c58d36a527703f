using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the batter's bat. BigBat passes its trigger hits here. A hit counts only while the
/// swing's clip plays, and the clip's time decides the runs: the earlier the contact, the better.
/// </summary>
public class Bat : MonoBehaviour
{
    public void MyOnTriggerEnter(Collider c)
    {
        Ball ball = BallManager.instance.currentBallLeft;
        Animation batsmanAnimation = BatsManManager.instance.batsman.GetComponent<Animation>();
        BatsManManager.ShotType shot = BatsManManager.instance.currentShot;
        // Shot types start at 0, so SHOT_1 plays the clip "Shot1".
        string clipName = "Shot" + ((int)shot + 1);

        if (c.gameObject != ball.gameObject || ball.ballState != BallManager.BallState.MOVING || BatsManManager.instance.batState != BatsManManager.BatState.HIT || !batsmanAnimation.IsPlaying(clipName))
        {
            return;
        }

        // Up to 0.2 s into the clip is a perfect hit for 6, up to 0.4 s a 4, and later a single.
        float shotTime = batsmanAnimation[clipName].time;
        int runs = 1;
        if (shotTime <= 0.2f)
        {
            runs = 6;
            PlayerPrefs.SetInt("numOfPerfectHitsTotal", PlayerPrefs.GetInt("numOfPerfectHitsTotal", 0) + 1);
        }
        else if (shotTime <= 0.4f)
        {
            runs = 4;
        }

        // SHOT_1 goes up, SHOT_3 down and the rest straight. The target lies 1.5 × HORIZONTAL_SIZE
        // away, so the ball always leaves the field before reaching it.
        Vector3 direction = Vector3.right;
        if (shot == BatsManManager.ShotType.SHOT_1)
        {
            direction = new Vector3(1f, 1f, 0f);
        }
        else if (shot == BatsManManager.ShotType.SHOT_3)
        {
            direction = new Vector3(1f, -1f, 0f);
        }
        BallManager.instance.ballHitPos = ball.transform.localPosition;
        BallManager.instance.ballResultTarget = BallManager.instance.ballHitPos + direction.normalized * (GameManager.instance.HORIZONTAL_SIZE * 1.5f);
        ball.ballState = BallManager.BallState.MOVING_AFTER_HIT;
        BallManager.instance.isScoringDone = true;

        ScoreManager.instance.AddRuns(runs);
        SoundManager.instance.PlayRandomBatHitSFX();

        if (runs == 6)
        {
            SoundManager.instance.PlayApplauseSFX();
            StartCoroutine(ShowRunsAnimation(GameManager.instance.animated6Runs));
        }
        else if (runs == 4)
        {
            SoundManager.instance.PlayApplauseSFX();
            StartCoroutine(ShowRunsAnimation(GameManager.instance.animated4Runs));
        }
    }

    IEnumerator ShowRunsAnimation(GameObject runsObject)
    {
        runsObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        runsObject.SetActive(false);
    }
}
