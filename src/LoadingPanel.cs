using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the loading panel that the mode, challenge, mission, bet and result screens open. Shown,
/// it waits a moment and then starts a round of the current mode.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public GameObject gamePanel;
    public GameObject parent3DObject;
    public GameObject endlessScoreboard, missionsScoreboard, challengeScoreboard;
    bool isPowerUpSpawningStarted;

    void OnEnable()
    {
        StartCoroutine(StartRound());
    }

    IEnumerator StartRound()
    {
        yield return new WaitForSeconds(1f);

        GeneralManager.GameMode mode = GeneralManager.instance.currentGameMode;
        gamePanel.SetActive(true);
        // Shown before the ball's Init, so the scripts under it are awake first.
        parent3DObject.SetActive(true);
        // The virtual opponent's match uses the endless scoreboard.
        endlessScoreboard.SetActive(mode == GeneralManager.GameMode.GAMEMODE_ENDLESS || mode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER);
        missionsScoreboard.SetActive(mode == GeneralManager.GameMode.GAMEMODE_MISSIONS);
        challengeScoreboard.SetActive(mode == GeneralManager.GameMode.GAMEMODE_CHALLENGES);

        ScoreManager.instance.Reset();
        BallManager.instance.strikeBallCount = 0;
        ScoreManager.instance.Endless_strikesNumberText.text = "0";
        ScoreManager.instance.Missions_strikesNumberText.text = "0";
        ScoreManager.instance.Challenge_strikesNumText.text = "0";

        if (mode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            // This also takes the stake of the chosen bet.
            MultiplayerManager.instance.ShowMultiplayerReleatedObjects();
        }
        else
        {
            MultiplayerManager.instance.HideMultiplayerReleatedObjects();
        }

        if (mode == GeneralManager.GameMode.GAMEMODE_ENDLESS)
        {
            GameManager.instance.UpdateChaseObject();
        }
        else
        {
            GameManager.instance.chaseObject.SetActive(false);
        }

        GameManager.instance.isInGame = true;
        BallManager.instance.currentBallLeft.Init();
        GameManager.instance.StartShowingCountDown();

        // Started once, on GameManager, where it loops for as long as that object is active.
        if (!isPowerUpSpawningStarted)
        {
            isPowerUpSpawningStarted = true;
            GameManager.instance.StartCoroutine(GameManager.instance.GeneratePowerUp());
        }

        SoundManager.instance.StopMainMenuMusic();
        SoundManager.instance.PlayInGameMusic();

        // Last, because hiding this object stops this coroutine.
        gameObject.SetActive(false);
    }
}
