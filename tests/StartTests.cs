/*
 * Drives the game from launch through the start screens. Each fact starts a session with
 * Play.Start, presses UI handlers by object and method name through Host.Press, and reads
 * on-screen text or active state back through Play. Several facts restart from the save string the
 * first Play.Start returns, so state such as the launch count and the daily fortune carries across
 * restarts. PlayerPrefs edits made between restarts steer that state.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The start: launch, team choice, the fortune panel and the Multiplayer button.</summary>
public class StartTests
{
    [Fact]
    public void LaunchWaitsForRemoteConfigThenLoadsMainSceneAndCountsTheLaunch()
    {
        // With toMainScene false the splash stays up long enough to be seen before the remote
        // config gate lets the team selection screen appear, which is given up to 15 seconds.
        string save = Play.Start(toMainScene: false);
        Host.Wait(0.5f);
        Assert.True(FirebaseRemoteConfigManager.instance.isRemoteConfigReadyToAccess);
        Assert.NotNull(GameObject.Find("SplashScreen"));
        Play.Until(() => GameObject.Find("TeamSelectionScreen") != null, 15);
        Assert.Null(GameObject.Find("SplashScreen"));
        // The count is 1 after the first launch and 2 after restarting from the same save, so
        // every start adds one.
        Assert.Equal(1, GeneralManager.instance.GetLaunchNumber());
        Play.Start(save);
        Assert.Equal(2, GeneralManager.instance.GetLaunchNumber());
    }

    [Fact]
    public void TeamChoiceOpensModeScreenAndBackReturns()
    {
        Play.Start();
        Assert.StartsWith(MissionManager.instance.activeMission.GetMissionDescription(), Play.Text("MissionText"));
        // Cash is set before the team is chosen so that the mode screen's balance text can be
        // checked against 750.
        Play.Cash(750);
        Host.Press("AUSTRALIA", "OnPointerClick");
        Assert.False(Play.Active("TeamSelectionScreen"));
        Assert.Equal("750", Play.Text("totalCashText"));
        Assert.Equal(TeamSelectionManager.TEAMS.AUSTRALIA, TeamSelectionManager.instance.currentTeam);
        Host.Press("GameModeSelectionScreen", "GameModeBackPressed");
        Assert.True(Play.Active("TeamSelectionScreen"));
    }

    [Fact]
    public void FortuneShowsOncePerDayAndOkHidesIt()
    {
        string save = Play.Start();
        string fortune = Play.Text("FortuneText");
        Assert.NotEqual("", fortune);
        Assert.NotEqual("", Play.Text("CricketFactText"));
        Assert.False(Play.Active("DateMessage"));
        Host.Press("FortunePanel", "OKPressed");
        Assert.False(Play.Active("FortunePanel"));

        Play.Start(save);
        Assert.True(Play.Active("DateMessage"));
        Assert.False(Play.Active("FortuneText"));

        // Backdating LaunchDate by one day makes the next start count as a new day, so a different
        // fortune should replace the first one.
        PlayerPrefs.SetString("LaunchDate", DateTime.Now.Date.AddDays(-1).ToString());
        Play.Start(save);
        Assert.NotEqual(fortune, Play.Text("FortuneText"));

        // Marking fortune and fact ids 1 to 6 as shown covers the case where every one is used up;
        // both texts must still be non-empty afterwards.
        for (int id = 1; id <= 6; id++)
        {
            PlayerPrefs.SetInt("IsThisFortuneShown" + id, 1);
            PlayerPrefs.SetInt("IsThisFactShown" + id, 1);
        }
        PlayerPrefs.SetString("LaunchDate", DateTime.Now.Date.AddDays(-1).ToString());
        Play.Start(save);
        Assert.NotEqual("", Play.Text("FortuneText"));
        Assert.NotEqual("", Play.Text("CricketFactText"));
    }

    [Fact]
    public void MultiplayerOfflineSaysNoInternet()
    {
        Play.Start();
        // The host is switched offline first, so choosing multiplayer must raise the notice and
        // leave the mode screen active.
        Host.Run("offline", Console.Out);
        Play.Mode("MultiplayerModeSelection");
        Assert.Contains("GenericNotificationText: No internet connection", Play.Show());
        Assert.True(Play.Active("GameModeSelectionScreen"));
    }
}
