using UnityEngine;
using System.Collections;

/// <summary>
/// A pickup that GameManager shows now and then during play. When the batter's hit ball touches
/// it, it hides and takes effect: the cash pack pays at once, the others switch on GameManager's
/// flag for EFFECT_SECONDS.
/// </summary>
public class PowerUp : MonoBehaviour
{
    public GameManager.PowerUpType type = GameManager.PowerUpType.POWERUP_CASHPACK;
    public const int CASH_IN_CASHPACK = 100;
    public const float EFFECT_SECONDS = 20f;
    bool isActive;

    public bool IsActive()
    {
        return isActive;
    }

    void OnTriggerEnter(Collider c)
    {
        Ball ball = BallManager.instance.currentBallLeft;
        if (c.gameObject != ball.gameObject || ball.ballState != BallManager.BallState.MOVING_AFTER_HIT)
        {
            return;
        }
        gameObject.SetActive(false);
        // Run on GameManager, because hiding this object stops its own coroutines.
        GameManager.instance.StartCoroutine(TakeEffect());
    }

    IEnumerator TakeEffect()
    {
        if (type == GameManager.PowerUpType.POWERUP_CASHPACK)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + CASH_IN_CASHPACK);
            GameManager.instance.ShowIngameNotification("+" + CASH_IN_CASHPACK + " Cash", 2f);
            yield break;
        }
        isActive = true;
        SetEffect(true);
        yield return new WaitForSeconds(EFFECT_SECONDS);
        SetEffect(false);
        isActive = false;
    }

    void SetEffect(bool value)
    {
        if (type == GameManager.PowerUpType.POWERUP_NOWICKETS)
        {
            GameManager.instance.isNoWicketActive = value;
        }
        else if (type == GameManager.PowerUpType.POWERUP_MULTIPLIER)
        {
            GameManager.instance.is2XMultiplierActive = value;
        }
        else if (type == GameManager.PowerUpType.POWERUP_SPRINGBAT)
        {
            GameManager.instance.isSpringBatActive = value;
        }
    }
}
