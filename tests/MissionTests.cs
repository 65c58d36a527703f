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
        Assert.Equal(6, missions.Count(m => m != null && m.GetMissionDescription().Length > 0));
        var picks = new Dictionary<string, int>();
        for (int i = 0; i < 3000; i++)
        {
            MissionManager.instance.prevMissionID1 = "SCORE_X_RUNS_IN_A_GAME";
            string id = MissionManager.instance.GetNextMissionType().GetId();
            picks[id] = picks.GetValueOrDefault(id) + 1;
        }
        Assert.False(picks.ContainsKey("SCORE_X_RUNS_IN_A_GAME"));
        int sum = missions.Where(m => m.GetId() != "SCORE_X_RUNS_IN_A_GAME").Sum(m => m.GetProbablity());
        foreach (Mission m in missions.Where(m => m.GetId() != "SCORE_X_RUNS_IN_A_GAME"))
            Assert.InRange(picks[m.GetId()] / 3000f, m.GetProbablity() / (float)sum - 0.03f, m.GetProbablity() / (float)sum + 0.03f);
    }
}
