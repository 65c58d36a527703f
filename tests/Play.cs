using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host, as the start command does, in a fresh save folder,
/// and drives it.</summary>
public static class Play
{
    public static string Start(string save = null, bool toMainScene = true)
    {
        save ??= Path.Combine(Path.GetTempPath(), "cricket-test-" + Guid.NewGuid().ToString("N"));
        UnityEngine.Random.InitState(7);
        Host.Start(save);
        if (toMainScene) Until(() => GameObject.Find("GameManager") != null, 15);
        if (toMainScene) Engine.Frame(Host.FrameTime);
        return save;
    }

    /// <summary>Runs frames until the condition holds, failing after the given game seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < seconds * 60, "timed out");
            Engine.Frame(Host.FrameTime);
        }
    }

    public static string Show() => Host.Show();

    public static string Text(string objectName) =>
        Engine.Objects.First(o => o.name == objectName && o.activeInHierarchy).GetComponent<UnityEngine.UI.Text>().text;

    public static bool Active(string objectName) => Engine.Objects.Any(o => o.name == objectName && o.activeInHierarchy);

    public static void Cash(int cash) => GeneralManager.instance.SetTotalCash(cash);

    /// <summary>Team, then a mode from the mode screen.</summary>
    public static void Mode(string method)
    {
        Host.Press("INDIA", "OnPointerClick");
        Host.Press("GameModeSelectionScreen", method);
    }

    /// <summary>Waits for the next ball in flight and taps so that the bat meets it the given
    /// seconds into the swing.</summary>
    public static void Hit(float swingSeconds)
    {
        Ball ball = BallManager.instance.currentBallLeft;
        Until(() => ball.ballState == BallManager.BallState.MOVING);
        float speed = (ball.ballOriginalPos.x - BallManager.instance.finalBallEndPos.x) / ball.timeToTravel;
        float batEdge = GameManager.instance.BATSMAN_X_POS + 0.5f + 0.15f;
        // The swing clip runs at 1.2 times speed.
        Until(() => (ball.transform.position.x - batEdge) / speed <= swingSeconds / 1.2f + Host.FrameTime);
        Engine.Tap();
        Until(() => ball.ballState != BallManager.BallState.MOVING, 2);
        Engine.Frame(Host.FrameTime);
    }
}
