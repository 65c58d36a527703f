using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene-wide singleton for the round's score: runs, balls, challenge wickets and the scoreboard
/// texts of each mode. The virtual opponent's match uses the endless scoreboard.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance = null;

    [HideInInspector]
    public int levelRuns;
    [HideInInspector]
    public int numOfBallPlayedinSession;
    [HideInInspector]
    public int wicketsDownSinceChallengeStarted;

    public Text Endless_strikesNumberText, Missions_strikesNumberText, Challenge_strikesNumText;
    public Text Endless_runsText, Missions_runsText, Challenge_scoreText;
    public Text Endless_oversText, Missions_oversText, Challenge_oversText;
    public Text Challenge_targetText;

    void Awake()
    {
        instance = this;
    }

    public void Reset()
    {
        levelRuns = 0;
        numOfBallPlayedinSession = 0;
        wicketsDownSinceChallengeStarted = 0;
        BallManager.instance.numOfOvers = 0;
        UpdateRunsOnScoreboard();
        UpdateOversOnScoreboard();
    }

    /// <summary>
    /// Shows completed overs and balls, so 8 balls played show as "1.2".
    /// </summary>
    public void UpdateOversOnScoreboard()
    {
        string overs = (numOfBallPlayedinSession / 6) + "." + (numOfBallPlayedinSession % 6);
        Endless_oversText.text = overs;
        Missions_oversText.text = overs;
        Challenge_oversText.text = overs;
    }

    /// <summary>
    /// The challenge board shows the team's total and wickets, starting from the base the challenge
    /// screen set, and the opponent's total as the target.
    /// </summary>
    public void UpdateRunsOnScoreboard()
    {
        Endless_runsText.text = levelRuns.ToString();
        Missions_runsText.text = levelRuns.ToString();
        if (ChallengeScreenPanel.instance != null)
        {
            Challenge_scoreText.text = (ChallengeScreenPanel.instance.baseRunsByCurrentTeam + levelRuns) + "/" + (ChallengeScreenPanel.instance.baseWicketsByCurrentTeam + wicketsDownSinceChallengeStarted);
            Challenge_targetText.text = "Target " + ChallengeScreenPanel.instance.runsByOpponentTeam;
        }
    }

    /// <summary>
    /// Called by Bat for every hit. The 2X power-up doubles the runs, while the six and four counts
    /// go by the shot itself. Any result other than a six ends the row of sixes.
    /// </summary>
    public void AddRuns(int runs)
    {
        int shotRuns = runs;
        if (GameManager.instance.is2XMultiplierActive)
        {
            runs *= 2;
        }
        levelRuns += runs;
        PlayerPrefs.SetInt("TotalRuns", PlayerPrefs.GetInt("TotalRuns", 0) + runs);
        PlayerPrefs.SetInt("TotalRunsForMissions", PlayerPrefs.GetInt("TotalRunsForMissions", 0) + runs);

        if (shotRuns == 6)
        {
            PlayerPrefs.SetInt("numOfHomeRunsInAGame", PlayerPrefs.GetInt("numOfHomeRunsInAGame", 0) + 1);
            PlayerPrefs.SetInt("numOfHomeRunsInARow", PlayerPrefs.GetInt("numOfHomeRunsInARow", 0) + 1);
        }
        else
        {
            PlayerPrefs.SetInt("numOfHomeRunsInARow", 0);
        }
        if (shotRuns == 4)
        {
            PlayerPrefs.SetInt("numOfFOURInAGame", PlayerPrefs.GetInt("numOfFOURInAGame", 0) + 1);
        }

        BallManager.instance.isRunsUpdatedForCurrentBall = true;
        UpdateRunsOnScoreboard();

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS)
        {
            GameManager.instance.UpdateChaseObject();
        }
    }
}
