using UnityEngine;

/// <summary>
/// Scene-wide singleton for the round's flow: the revive offer after an out, the end of the round
/// with the result panel of the mode, and the rate-us prompt.
/// </summary>
public class DotsManager : MonoBehaviour
{
    public static DotsManager instance = null;
    public GameObject gameOverPanel;
    public GameObject missionResultPanel;
    public GameObject challengesResultPanel;
    public GameObject gameOverPanelMultiplayer;
    public GameObject revivePanel;
    public GameObject rateUsPanel;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Ends the round once: a second call before the next round does nothing, so no result panel
    /// pays twice.
    /// </summary>
    public void GameOver()
    {
        if (!GameManager.instance.isInGame)
        {
            return;
        }
        GameManager.instance.isInGame = false;
        GameManager.instance.isGamePaused = true;
        revivePanel.SetActive(false);
        SoundManager.instance.PlayMainMenuMusic();

        switch (GeneralManager.instance.currentGameMode)
        {
            case GeneralManager.GameMode.GAMEMODE_ENDLESS:
                gameOverPanel.SetActive(true);
                break;
            case GeneralManager.GameMode.GAMEMODE_MISSIONS:
                // Counted before the check, so PLAY_X_GAMES sees this game.
                MissionManager.instance.numOfGamesPlayed++;
                MissionManager.instance.CheckForMissionCompletion();
                missionResultPanel.SetActive(true);
                break;
            case GeneralManager.GameMode.GAMEMODE_CHALLENGES:
                challengesResultPanel.SetActive(true);
                break;
            case GeneralManager.GameMode.GAMEMODE_MULTIPLAYER:
                gameOverPanelMultiplayer.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// In challenges an out costs one of the batters in hand and the round ends when none is left.
    /// In endless and missions the game pauses on the revive offer.
    /// </summary>
    public void ShowRevive()
    {
        if (!GameManager.instance.isInGame)
        {
            return;
        }
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
        {
            ScoreManager.instance.wicketsDownSinceChallengeStarted++;
            ScoreManager.instance.UpdateRunsOnScoreboard();
            if (ScoreManager.instance.wicketsDownSinceChallengeStarted >= ChallengeManager.instance.currentChallengeWickets)
            {
                GameOver();
            }
            else
            {
                GameManager.instance.ShowIngameNotification("New Batter", 1f);
            }
            return;
        }
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            return;
        }
        GameManager.instance.isGamePaused = true;
        revivePanel.SetActive(true);
    }

    /// <summary>
    /// The revive panel's pay button. Play goes on after the countdown, which unpauses the game.
    /// </summary>
    public void ReviveByCash()
    {
        SoundManager.instance.PlayButtonClickSFX();
        if (GeneralManager.instance.GetTotalCash() >= GameManager.CASH_FOR_REVIVE)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - GameManager.CASH_FOR_REVIVE);
            revivePanel.SetActive(false);
            GameManager.instance.StartShowingCountDown();
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No enough cash", 2.0f);
        }
    }

    /// <summary>
    /// The revive panel's decline button.
    /// </summary>
    public void DeclineRevive()
    {
        SoundManager.instance.PlayButtonClickSFX();
        revivePanel.SetActive(false);
        GameOver();
    }

    /// <summary>
    /// Every fifth game counted by GameManager.UpdateGamePlayCounter shows the rate-us panel, whose
    /// button calls GameManager.RateUsNow.
    /// </summary>
    public void CheckRateUsLogic()
    {
        int gamesPlayed = PlayerPrefs.GetInt("GamePlayCounter", 0);
        if (gamesPlayed > 0 && gamesPlayed % 5 == 0)
        {
            rateUsPanel.SetActive(true);
        }
    }
}
