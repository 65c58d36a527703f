/*
 * Tests the endless batting round through the host. One test plays a full round with scoring, two
 * revive offers and game over, then a replay that chases the previous score. The others cover the
 * rules beneath it: runs by swing timing, stump-line outs, three-strike outs and the cash pack
 * pickup. The ball property reads BallManager's current left ball each time, so it follows every
 * new delivery.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The endless round and the rules it rests on: runs by swing time, strikes, outs,
/// revive, game over and the chase.</summary>
public class RoundTests
{
    static Ball ball => BallManager.instance.currentBallLeft;

    /// <summary>Lets balls pass unhit until the batter is out and the revive offer shows.</summary>
    static void MissUntilRevive() => Play.Until(() => Play.Active("RevivePanel"), 60);

    [Fact]
    public void EndlessRoundScoresRevivesEndsAndPlaysAgain()
    {
        Play.Start();
        Play.Cash(600);
        Play.Mode("EndlessBattingModeSelection");
        Assert.True(Play.Active("LoadingPanel"));
        Play.Until(() => Play.Active("Countdown3"), 2);
        // The countdown starts with the game paused.
        Assert.True(GameManager.instance.isGamePaused);
        Play.Hit(0.1f);
        Assert.Equal("6", Play.Text("EndlessRuns"));
        Play.Until(() => ball.ballState == BallManager.BallState.PRE_ANIM || ball.ballState == BallManager.BallState.CIRCULAR_PROGRESS);
        // Once the next ball is being prepared, the one ball played shows as 0.1 overs.
        Assert.Equal("0.1", Play.Text("EndlessOvers"));

        MissUntilRevive();
        Assert.True(GameManager.instance.isGamePaused);
        // Reviving costs 500, so 600 becomes 100. A second paid revive at 100 is then refused.
        Host.Press("DotsManager", "ReviveByCash");
        Assert.Equal(100, GeneralManager.instance.GetTotalCash());
        Play.Until(() => !GameManager.instance.isGamePaused, 5);
        MissUntilRevive();
        Host.Press("DotsManager", "ReviveByCash");
        Assert.Contains("GenericNotificationText: No enough cash", Play.Show());
        Assert.Equal(100, GeneralManager.instance.GetTotalCash());
        Host.Press("DotsManager", "DeclineRevive");

        Assert.True(Play.Active("GameOverPanel"));
        int balls = ScoreManager.instance.numOfBallPlayedinSession;
        // The strike rate is 100 divided by balls, times runs, truncated. For example, 6 runs off
        // 4 balls gives (int)(25 * 6) = 150.
        Assert.Equal(((int)(100f / balls * 6)).ToString(), Play.Text("strikeRateText"));
        Assert.Equal("6", Play.Text("levelRunsText"));
        Assert.Equal("Cash Earned:6", Play.Text("CashEarnedText"));
        // The 6 runs also pay 6 cash, so 100 becomes 106, and they are saved as the endless best.
        Assert.Equal(106, GeneralManager.instance.GetTotalCash());
        Assert.Equal(6, PlayerPrefs.GetInt("EndlessModeBestRuns"));

        Host.Press("GameOverPanel", "ShowLoadningOnPlayAgain");
        Play.Until(() => GameManager.instance.isInGame, 3);
        Assert.Equal("0", Play.Text("EndlessRuns"));
        // The replay chases the previous 6. A 0.3 s swing then scores 4, leaving 2 to chase.
        Assert.Equal("6", Play.Text("ScoreToBeChased"));
        Play.Hit(0.3f);
        Assert.Equal("2", Play.Text("ScoreToBeChased"));
    }

    [Fact]
    public void SwingTimeDecidesRunsAndABallScoresOnce()
    {
        Play.Start();
        Play.Mode("EndlessBattingModeSelection");
        Play.Hit(0.1f);
        Assert.Equal(6, ScoreManager.instance.levelRuns);
        Assert.Equal(1, PlayerPrefs.GetInt("numOfPerfectHitsTotal"));
        // Firing the bat trigger again on a ball already scored must not add runs.
        BatsManManager.instance.bat.GetComponent<Bat>().MyOnTriggerEnter(ball.GetComponent<BoxCollider>());
        Assert.Equal(6, ScoreManager.instance.levelRuns);
        Play.Hit(0.3f);
        // Swing time sets the runs. A 0.1 s swing gives 6, 0.3 s adds 4 to make 10, and 0.6 s adds
        // 1 to make 11. After the three hits, one four is counted and the home runs in a row are
        // back to 0.
        Assert.Equal(10, ScoreManager.instance.levelRuns);
        Play.Hit(0.6f);
        Assert.Equal(11, ScoreManager.instance.levelRuns);
        Assert.Equal(1, PlayerPrefs.GetInt("numOfFOURInAGame"));
        Assert.Equal(0, PlayerPrefs.GetInt("numOfHomeRunsInARow"));
    }

    [Fact]
    public void BallOnTheStumpLineIsOutAndOthersAreStrikesTheThirdOut()
    {
        Play.Start();
        Play.Cash(5000);
        Play.Mode("EndlessBattingModeSelection");
        bool sawStumpOut = false, sawStrikeOut = false;
        while (!sawStumpOut || !sawStrikeOut)
        {
            Play.Until(() => ball.ballState == BallManager.BallState.MOVING);
            int strikes = BallManager.instance.strikeBallCount;
            // Balls bowled with SHOT_2 are on the stump line, and such a ball must be clean bowled
            // once it is past the stumps.
            bool stumpLine = BatsManManager.instance.currentShot == BatsManManager.ShotType.SHOT_2;
            Play.Until(() => ball.transform.position.x < GameObject.Find("Stump").transform.position.x - 1);
            Assert.Equal(stumpLine, ball.cleanBold);
            Play.Until(() => ball.ballState != BallManager.BallState.MOVING);
            // A stump-line ball leaves the strike count unchanged and is an out. Any other ball
            // adds a strike that wraps to 0 on the third: a count of 2 becomes 0, which is also an
            // out.
            Assert.Equal(stumpLine ? strikes : (strikes + 1) % 3, BallManager.instance.strikeBallCount);
            if (stumpLine || strikes == 2)
            {
                Play.Until(() => Play.Active("RevivePanel"), 3);
                // Paid revives keep the round going until both kinds of out have been seen, and
                // 5000 cash pays for them.
                Host.Press("DotsManager", "ReviveByCash");
                sawStumpOut |= stumpLine;
                sawStrikeOut |= !stumpLine;
            }
        }
    }

    [Fact]
    public void CashPackAppearsInPlayAndPaysOnceWhenTheHitBallTouchesIt()
    {
        Play.Start();
        Play.Mode("EndlessBattingModeSelection");
        GameObject pack = GameManager.instance.powerUp_Cashpack;
        Play.Until(() => GameManager.instance.isInGame);
        float started = Time.time;
        while (!pack.activeSelf) Play.Hit(0.1f);
        // The cash pack is expected to appear between 50 and 100 game seconds into play.
        Assert.InRange(Time.time - started, 50f, 100f);
        Play.Hit(0.1f);
        // Places the pack one unit ahead of the hit ball, along the line from the hit point toward
        // the result target, so the ball reaches it.
        pack.transform.position = ball.transform.position + (BallManager.instance.ballResultTarget - BallManager.instance.ballHitPos).normalized;
        int cash = GeneralManager.instance.GetTotalCash();
        Play.Until(() => !pack.activeSelf, 1);
        // The touch pays CASH_IN_CASHPACK once, and the 2X count stays at 0.
        Assert.Equal(cash + PowerUp.CASH_IN_CASHPACK, GeneralManager.instance.GetTotalCash());
        Assert.Equal("0", Play.Text("powerUp2XCount"));
    }
}
