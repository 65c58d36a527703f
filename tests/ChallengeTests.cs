/*
 * Plays the challenges mode through the host. It checks the challenge screen text, spends cash on
 * a skip, wins one round by hitting, then loses the next by letting balls pass. Target() records
 * the current challenge so each step can tell whether a new one was drawn.
 */
using UnityEngine;
using Xunit;

/// <summary>The challenges mode: the target screen, skips, the round and its result.</summary>
public class ChallengeTests
{
    /// <summary>
    /// Joins runs and wickets into one string, so 30 runs and 2 wickets give "30/2". Two such
    /// strings differ when the challenge has changed.
    /// </summary>
    static string Target() => ChallengeManager.instance.currentChallengeRuns + "/" + ChallengeManager.instance.currentChallengeWickets;

    [Fact]
    public void ChallengeScreenSkipsAndPlaysToAWinThenALoss()
    {
        Play.Start();
        Play.Cash(600);
        Play.Mode("ChallengesModeSelection");
        Assert.Equal(ChallengeManager.instance.GetChallengeDes(), Play.Text("challengeDes"));
        Assert.StartsWith("Need ", Play.Text("challengeDes"));
        string before = Target();
        // A cash skip costs 500 here, so 600 becomes 100. A second skip at 100 is refused, and the
        // cash stays at 100.
        Host.Press("ChallengeScreenPanel", "SkipChallengeByCash");
        Assert.Equal(100, GeneralManager.instance.GetTotalCash());
        Assert.NotEqual(before, Target());
        Assert.Contains("GenericNotificationText: Challenge updated", Play.Show());
        Host.Press("ChallengeScreenPanel", "SkipChallengeByCash");
        Assert.Contains("GenericNotificationText: No enough cash", Play.Show());
        Assert.Equal(100, GeneralManager.instance.GetTotalCash());
        Host.Press("ChallengeScreenPanel", "SkipChallengeByVideo");
        Assert.Contains("No video available", Play.Show());

        Host.Press("ChallengeScreenPanel", "ChallengeScreenContinuePressed");
        Play.Until(() => GameManager.instance.isInGame, 3);
        ChallengeScreenPanel screen = ChallengeScreenPanel.instance;
        Assert.Equal("Target " + screen.runsByOpponentTeam, Play.Text("ChallengeTarget"));
        Assert.Equal(screen.baseRunsByCurrentTeam + "/" + screen.baseWicketsByCurrentTeam, Play.Text("ChallengeScore"));
        while (ScoreManager.instance.levelRuns < ChallengeManager.instance.currentChallengeRuns) Play.Hit(0.1f);
        Play.Until(() => Play.Active("ChallengesResultPanel"), 1);
        Assert.Equal("CHALLENGE COMPLETED", Play.Text("completionStatusText"));
        // Winning adds 1000, so 100 becomes 1100, and the saved completion counter becomes 1.
        Assert.Equal(1100, GeneralManager.instance.GetTotalCash());
        Assert.Equal(1, PlayerPrefs.GetInt("ChallengeCompleteCounter"));

        string won = Target();
        Host.Press("ChallengesResultPanel", "ShowLoadningOnPlayAgain");
        Assert.True(Play.Active("ChallengeScreenPanel"));
        Assert.False(ChallengeManager.instance.isChallengeDone);
        string next = Target();
        // Playing again after a win draws a new challenge, which is not yet done.
        Assert.NotEqual(won, next);
        Host.Press("ChallengeScreenPanel", "ChallengeScreenContinuePressed");
        // With no hits, the round is expected to end once all the challenge wickets fall, within
        // 120 game seconds, and it pays nothing.
        Play.Until(() => Play.Active("ChallengesResultPanel"), 120);
        Assert.Equal("CHALLENGE NOT COMPLETED", Play.Text("completionStatusText"));
        Assert.Equal(ChallengeManager.instance.currentChallengeWickets, ScoreManager.instance.wicketsDownSinceChallengeStarted);
        Assert.Equal(1100, GeneralManager.instance.GetTotalCash());
        Host.Press("ChallengesResultPanel", "ShowLoadningOnPlayAgain");
        // After a loss, playing again keeps the same challenge.
        Assert.Equal(next, Target());
    }
}
