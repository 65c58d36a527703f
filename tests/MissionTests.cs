/*
 * Tests the missions mode. The covered parts are: how the six missions read from XML are drawn by
 * weight; the mission screen's skips; a met and a missed goal with their pay; restoring the active
 * mission after a restart; the play-time counter; and each mission's completion check. Restore
 * writes a chosen mission and goal into PlayerPrefs, and the next visit to the menu picks them up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The missions mode and MissionManager's rules.</summary>
public class MissionTests
{
    [Fact]
    public void SixMissionsAreReadFromTheXmlAndPickedByWeightNeverThePreviousOne()
    {
        Play.Start();
        Mission[] missions = MissionManager.instance.missions;
        // Only missions with a non-empty description count, and exactly six are expected.
        Assert.Equal(6, missions.Count(m => m != null && m.GetMissionDescription().Length > 0));
        var picks = new Dictionary<string, int>();
        for (int i = 0; i < 3000; i++)
        {
            // The previous id is reset before every draw, so the same mission is excluded each
            // time and must never be picked.
            MissionManager.instance.prevMissionID1 = "SCORE_X_RUNS_IN_A_GAME";
            string id = MissionManager.instance.GetNextMissionType().GetId();
            picks[id] = picks.GetValueOrDefault(id) + 1;
        }
        Assert.False(picks.ContainsKey("SCORE_X_RUNS_IN_A_GAME"));
        int sum = missions.Where(m => m.GetId() != "SCORE_X_RUNS_IN_A_GAME").Sum(m => m.GetProbablity());
        foreach (Mission m in missions.Where(m => m.GetId() != "SCORE_X_RUNS_IN_A_GAME"))
            Assert.InRange(picks[m.GetId()] / 3000f, m.GetProbablity() / (float)sum - 0.03f, m.GetProbablity() / (float)sum + 0.03f);
    }

    /// <summary>Sets the mission the main menu will restore, with its goal.</summary>
    static void Restore(string id, int goal)
    {
        PlayerPrefs.SetString("ActiveMissionId", id);
        PlayerPrefs.SetInt("ActiveMissionGoal", goal);
        PlayerPrefs.SetInt("isActiveMissionCompleted", 0);
    }

    [Fact]
    public void MissionScreenSkipsThenAMetGoalPaysAndMovesTheMissionNumber()
    {
        Play.Start();
        Restore("SCORE_X_RUNS_IN_A_GAME", 10);
        Play.Cash(300);
        Play.Mode("MissionsModeSelection");
        Assert.Equal("Mission : 1/1000", Play.Text("missionTitleText"));
        Assert.Equal("Mission : Score 10 runs in a game", Play.Text("missionDesText"));
        // A skip costs 250 here, so 300 becomes 50, and a different mission replaces the restored
        // one. The next skip at 50 is refused.
        Host.Press("MissionScreenPanel", "SkipMission");
        Assert.Equal(50, GeneralManager.instance.GetTotalCash());
        Assert.NotEqual("SCORE_X_RUNS_IN_A_GAME", MissionManager.instance.activeMission.GetId());
        Host.Press("MissionScreenPanel", "SkipMission");
        Assert.Contains("GenericNotificationText: No enough cash", Play.Show());
        Host.Press("MissionScreenPanel", "SkipMissionByVideo");
        Assert.Contains("No video available", Play.Show());

        // Restores the 10-run mission again and reopens the screen through the menu, so the round
        // plays that goal.
        Restore("SCORE_X_RUNS_IN_A_GAME", 10);
        Host.Press("MissionScreenPanel", "MissionScreenBackPressed");
        Host.Press("GameModeSelectionScreen", "MissionsModeSelection");
        Host.Press("MissionScreenPanel", "MissionScreenContinuePressed");
        // A 0.1 s swing scores 6, then a 0.3 s swing adds 4, which makes 10 of 10.
        Play.Hit(0.1f);
        Assert.Equal("6 / 10", Play.Text("MissionProgress"));
        Play.Hit(0.3f);
        Assert.Equal("10 / 10", Play.Text("MissionProgress"));
        // The goal is already met, but the round only ends when balls pass unhit until the revive
        // offer appears and is declined.
        Play.Until(() => Play.Active("RevivePanel"), 60);
        Host.Press("DotsManager", "DeclineRevive");
        Assert.Equal("MISSON COMPLETED", Play.Text("completionStatusText"));
        // A met goal pays 500, so 50 becomes 550, and the mission number moves from 1 to 2.
        Assert.Equal(550, GeneralManager.instance.GetTotalCash());
        Assert.Equal(2, MissionManager.instance.GetCurrentMissionNumber());

        Host.Press("MissionResultPanel", "ShowLoadningOnPlayAgain");
        Assert.NotEqual("SCORE_X_RUNS_IN_A_GAME", MissionManager.instance.activeMission.GetId());
        Assert.Equal("Mission : 2/1000", Play.Text("missionTitleText"));
        Host.Press("MissionScreenPanel", "MissionScreenContinuePressed");
        // The next mission gets no hits, so it is not completed and the cash stays at 550.
        Play.Until(() => Play.Active("RevivePanel"), 60);
        Host.Press("DotsManager", "DeclineRevive");
        Assert.Equal("MISSION NOT COMPLETED", Play.Text("completionStatusText"));
        Assert.Equal(550, GeneralManager.instance.GetTotalCash());
    }

    [Fact]
    public void MissionAndGoalAreRestoredAfterARestart()
    {
        // Start returns the save folder. Starting again with it must bring back the same mission
        // and goal.
        string save = Play.Start();
        Mission first = MissionManager.instance.activeMission;
        int goal = first.GetCurrentMissionGoal();
        Play.Start(save);
        Assert.Equal(first.GetId(), MissionManager.instance.activeMission.GetId());
        Assert.Equal(goal, MissionManager.instance.activeMission.GetCurrentMissionGoal());
    }

    [Fact]
    public void SecondsInPlayCountOnlyWhileTheRoundRuns()
    {
        Play.Start();
        Restore("PLAY_X_SECONDS_IN_A_GAME", 30);
        Play.Mode("MissionsModeSelection");
        Host.Press("MissionScreenPanel", "MissionScreenContinuePressed");
        // Waits until play runs unpaused, so the timer counts from the start of play.
        Play.Until(() => GameManager.instance.isInGame && !GameManager.instance.isGamePaused, 10);
        Host.Wait(2.5f);
        // 2.5 seconds of play show as 2 of 30 in the progress text.
        Assert.Equal("2 / 30", Play.Text("MissionProgress"));
        GameManager.instance.isGamePaused = true;
        Host.Wait(2f);
        // The 2 seconds spent paused add nothing, so the total stays near 2.5.
        Assert.InRange(MissionManager.instance.totalTimeUsed, 2.4f, 2.6f);
    }

    [Theory]
    [InlineData("SCORE_X_RUNS_IN_A_GAME", "levelRuns")]
    [InlineData("GET_X_HOMERUNS_IN_A_GAME", "numOfHomeRunsInAGame")]
    [InlineData("GET_X_FOURS_IN_A_GAME", "numOfFOURInAGame")]
    [InlineData("GET_X_HOMERUNS_IN_A_ROW", "numOfHomeRunsInARow")]
    [InlineData("PLAY_X_SECONDS_IN_A_GAME", "totalTimeUsed")]
    [InlineData("SCORE_X_RUNS_TOTAL", "TotalRunsForMissions")]
    public void EachMissionIsCompleteWhenItsCounterReachesTheGoal(string id, string counter)
    {
        Play.Start();
        Restore(id, 3);
        MissionManager.instance.UpdateNextMission();
        // The run total and the time are set as fields. Every other counter is written to
        // PlayerPrefs under its key.
        void Set(int value)
        {
            if (counter == "levelRuns") ScoreManager.instance.levelRuns = value;
            else if (counter == "totalTimeUsed") MissionManager.instance.totalTimeUsed = value;
            else PlayerPrefs.SetInt(counter, value);
        }
        Set(2);
        Assert.False(MissionManager.instance.CheckForMissionCompletion());
        Set(3);
        // With a goal of 3, a counter at 2 falls short and a counter at 3 completes. The
        // completing check also moves the mission number to 2.
        Assert.True(MissionManager.instance.CheckForMissionCompletion());
        Assert.Equal(2, MissionManager.instance.GetCurrentMissionNumber());
    }
}
