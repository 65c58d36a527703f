/*
 * Plays the virtual-opponent mode from start to finish and checks its money rules. The stake is
 * taken when a tier is accepted, the opponent bowls and bats, and the player is hit through every
 * ball until the game-over panel settles the bet. A theory sets the scores directly to pin the
 * payout for each tier and outcome. A store fact checks the coin-pack catalogue and that cash is
 * credited only when StandInStore.Pays is set.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The virtual opponent's match, its bet screen and settlement, and the coin packs.</summary>
public class VirtualOpponentTests
{
    /// <summary>
    /// Reads the stored balance rather than on-screen text, so settlement is checked at its source.
    /// </summary>
    static int Cash() => GeneralManager.instance.GetTotalCash();

    [Fact]
    public void MatchTakesTheStakeShowsTheOpponentAndSettlesAfterItsOvers()
    {
        Play.Start();
        Play.Cash(2500);
        Play.Mode("VirtualPlayerModeSelection");
        Assert.Equal("2500", Play.Text("cashBalance"));
        // With 2500 cash, SemiPro is refused for lack of cash and Pro opens its unlock panel.
        // Novice is accepted, and the balance drops to 500, which is a 2000 stake.
        Host.Press("BetScreenPanel", "SemiPro_Pressed");
        Assert.Contains("GenericNotificationText: No enough cash", Play.Show());
        Host.Press("BetScreenPanel", "Pro_Pressed");
        Assert.True(Play.Active("UnlockProModePanel"));
        Host.Press("BetScreenPanel", "Novice_Pressed");
        Play.Until(() => GameManager.instance.isInGame, 3);
        Assert.Equal(500, Cash());
        Assert.True(Play.Active("OpponentGameScreen") && Play.Active("Ball_VP") && Play.Active("Batsman_VP"));

        GameObject opponentBall = MultiplayerManager.instance.ball_VP;
        // Once the dummy ball is moving, the opponent ball's x must fall over 0.2 seconds, which
        // shows it travelling toward the batsman.
        Play.Until(() => BallManager.instance.dummyBallForMultiplayer.ballState == DummyBallForMultiplayer.DummyBallState.MOVING);
        Vector3 start = opponentBall.transform.position;
        Host.Wait(0.2f);
        Assert.True(opponentBall.transform.position.x < start.x);
        Play.Until(() => OpponentBallManager.instance.opponentBall.ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT, 3);
        Assert.True(MultiplayerManager.instance.IsPlayingAnyShot());
        Play.Until(() => Play.Active("OpponentRunAnimation"), 2);
        Assert.Equal(MultiplayerManager.instance.opponentLevelScore.ToString(), Play.Text("OpponentRuns"));

        Ball ball = BallManager.instance.currentBallLeft;
        // Each pass waits until either the panel shows or the player's ball is moving, and swings
        // with 0.1 only in the moving case. The loop ends after 12 balls.
        while (!Play.Active("GameOverPanelMultiplayer"))
        {
            Play.Until(() => Play.Active("GameOverPanelMultiplayer") || ball.ballState == BallManager.BallState.MOVING);
            if (ball.ballState == BallManager.BallState.MOVING) Play.Hit(0.1f);
        }
        Assert.Equal(12, ScoreManager.instance.numOfBallPlayedinSession);
        int mine = ScoreManager.instance.levelRuns, theirs = MultiplayerManager.instance.opponentLevelScore;
        Assert.Equal(theirs + " Runs", Play.Text("opponentScore"));
        // A win pays 4000 and a tie pays 2000 on top of the 500 left. For example, 30 runs to 20
        // gives 4500.
        Assert.Equal(500 + (mine > theirs ? 4000 : mine == theirs ? 2000 : 0), Cash());
    }

    /// <summary>
    /// A fresh start holds 0 cash, so the balance equals the payout. A win pays twice the stake
    /// (2000 to 4000), a draw returns it (3000), and a loss pays nothing.
    /// </summary>
    [Theory]
    [InlineData(MultiplayerManager.BET_MODE.BET_2000_CASH, 10, 5, 4000, "You Won")]
    [InlineData(MultiplayerManager.BET_MODE.BET_3000_CASH, 7, 7, 3000, "Match Draw")]
    [InlineData(MultiplayerManager.BET_MODE.BET_5000_CASH, 3, 8, 0, "Opponent Won")]
    public void ResultSettlesCashByTierAndOutcome(MultiplayerManager.BET_MODE bet, int mine, int theirs, int paid, string result)
    {
        Play.Start();
        MultiplayerManager.instance.currentBetMode = bet;
        ScoreManager.instance.levelRuns = mine;
        ScoreManager.instance.numOfBallPlayedinSession = 12;
        MultiplayerManager.instance.opponentLevelScore = theirs;
        // Activating the panel by itself is enough to produce the result text and the settlement.
        DotsManager.instance.gameOverPanelMultiplayer.SetActive(true);
        Assert.Equal(result, Play.Text("winLoseText"));
        Assert.Equal(paid, Cash());
    }

    [Fact]
    public void StoreListsItsCatalogueInOrderAndCreditsOnlyAPaidPurchase()
    {
        Play.Start();
        StoreManager store = StoreManager.instance;
        Assert.True(store.isInitialised);
        // The titles keep their trailing space and are compared exactly.
        Assert.Equal(new[] { "1000 Cash ", "3000 Cash ", "120000 Cash " }, new[] { store.iap_CoinPack1_Title, store.iap_CoinPack2_Title, store.iap_CoinPack6_Title });
        Assert.Equal(new[] { "$0.99", "1000", "$29.99", "120000" }, new[] { store.iap_CoinPack1_Cost, store.iap_CoinPack1_Description, store.iap_CoinPack6_Cost, store.iap_CoinPack6_Description });
        // Without Pays set, the press credits nothing.
        Host.Press("StoreManager", "IAP_CoinPack2_Pressed");
        Assert.Equal(0, Cash());
        // The finally block resets Pays so that later tests see a store that does not pay.
        StandInStore.Pays = true;
        try
        {
            Host.Press("StoreManager", "IAP_CoinPack2_Pressed");
            Assert.Equal(3000, Cash());
            Assert.Contains("GenericNotificationText: 3000 cash credited", Play.Show());
            Play.Mode("VirtualPlayerModeSelection");
            // Pro is pressed once as it is and once after IsProModeLocked is set to 1. The test
            // requires the balance to end at 4000, which is 1000 above the 3000 just credited.
            Host.Press("BetScreenPanel", "Pro_Pressed");
            PlayerPrefs.SetInt("IsProModeLocked", 1);
            Host.Press("BetScreenPanel", "Pro_Pressed");
            Assert.Equal(4000, Cash());
        }
        finally { StandInStore.Pays = false; }
    }
}
