/*
 * Tests the services around play. These are cross-promotion items and the custom ad served from a
 * local folder, remote config values read from a file and shown by the exit popup, the music and
 * effects settings, each result screen's share text, and the visual effects. Www finds the
 * stubs/www folder by walking up from the test's base folder. Environment variables and error
 * output changed by a test are restored in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Cross-promotion and the custom ad, remote config and the exit popup, sound, sharing and
/// the effects.</summary>
public class ServiceTests
{
    static string Www()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "www"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "stubs", "www");
    }

    static void EndRound()
    {
        // Lets balls pass until the revive offer appears, then declines it, which leads to the
        // game over screen.
        Play.Until(() => Play.Active("RevivePanel"), 60);
        Host.Press("DotsManager", "DeclineRevive");
    }

    [Fact]
    public void CrossPromotionItemsLoadAndTheCustomAdShowsWhenDue()
    {
        Environment.SetEnvironmentVariable("WWW_ROOT", Www());
        try
        {
            Play.Start();
            // Expects two items, each with its textures downloaded, within 2 game seconds. None of
            // them may carry this app's own identifier.
            Play.Until(() => MyCrossPromotion.instance.adItemsList.Count == 2 && MyCrossPromotion.instance.adItemsList.All(i => i.areTexturesDownloaded), 2);
            Assert.DoesNotContain(MyCrossPromotion.instance.adItemsList, i => i.bundleId == Application.identifier);
            Play.Mode("EndlessBattingModeSelection");
            EndRound();
            Sprite button = GameObject.Find("GameOverPanel").transform.GetChild(0).GetComponent<Image>().sprite;
            // The game over screen's first child shows the promoted game's 64 by 64 button, and
            // pressing it opens that game's store page.
            Assert.Equal((64, 64), (button.texture.width, button.texture.height));
            Host.Press("GameOverPanel", "MyGameClicked");
            Assert.StartsWith("https://play.google.com/store/apps/details?id=com.example.othergame", Application.lastOpenedURL);

            // With lastAdTime set to 30, playing again is expected to show the custom ad, with the
            // main menu music muted while it shows.
            GeneralManager.instance.lastAdTime = 30;
            Host.Press("GameOverPanel", "ShowLoadningOnPlayAgain");
            Image ad = GameObject.Find("AdViewPanel").GetComponent<Image>();
            Assert.True(ad.enabled && Play.Active("AdViewButtons"));
            Assert.Equal(160, ad.sprite.texture.width);
            Assert.Equal(0f, SoundManager.instance.musicMainMenuAudiosSource.volume);
            Host.Press("AdViewPanel", "MyAdClicked");
            Assert.False(ad.enabled || Play.Active("AdViewButtons"));
            Assert.Equal(1f, SoundManager.instance.musicInGameAudiosSource.volume);
            // Clicking the ad hides it, brings the in-game music back to full volume and resets
            // lastAdTime to 0.
            Assert.Equal(0, (int)GeneralManager.instance.lastAdTime);

            EndRound();
            GeneralManager.instance.lastAdTime = 30;
            Host.Press("GameOverPanel", "ShowLoadningOnPlayAgain");
            // Cancelling also hides the ad, and it restores the main menu music.
            Host.Press("AdViewPanel", "MyAdCancelled");
            Assert.False(ad.enabled);
            Assert.Equal(1f, SoundManager.instance.musicMainMenuAudiosSource.volume);

            // Copies the served folder into a new temp folder, leaving out the landscape.png
            // files. The items still load, but none counts as downloaded or has a landscape image.
            string www = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Www(), "*", SearchOption.AllDirectories))
                if (!file.EndsWith("landscape.png"))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(Www(), www)));
                    File.Copy(file, file.Replace(Www(), www));
                }
            Environment.SetEnvironmentVariable("WWW_ROOT", www);
            Play.Start();
            Play.Until(() => MyCrossPromotion.instance.adItemsList.Count == 2, 2);
            Engine.Frame(Host.FrameTime);
            Assert.DoesNotContain(MyCrossPromotion.instance.adItemsList, i => i.areTexturesDownloaded || i.landscapeImage != null);
        }
        finally { Environment.SetEnvironmentVariable("WWW_ROOT", null); }
    }

    [Fact]
    public void RemoteConfigDefaultsThenFetchedValuesDriveTheExitPopup()
    {
        string save = Play.Start();
        // Escape opens the exit popup, which shows the built-in rate text when no remote config
        // file is given.
        Host.Run("key Escape", Console.Out);
        Assert.Equal("If liked, Please rate us with nice review.", Play.Text("rateUsText"));

        string file = Path.Combine(save, "remote.txt");
        // Remote values are written as key=value lines. The restart reads the file named by
        // REMOTE_CONFIG_FILE, and the variable is cleared right after the start.
        File.WriteAllText(file, "RateUsText=Five stars please\nMoreGamesLink=https://games.example/more\n");
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", file);
        try { Play.Start(save); }
        finally { Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null); }
        Host.Run("key Escape", Console.Out);
        Assert.Equal("Five stars please", Play.Text("rateUsText"));
        Host.Press("ExitPopUpPanel", "MoreGamesPressed");
        Assert.Equal("https://games.example/more", Application.lastOpenedURL);
        Host.Press("GameManager", "RateUsNow");
        // Rate us opens the market link built from the app id, not a remote value.
        Assert.Equal("market://details?id=com.baseball.game", Application.lastOpenedURL);
    }

    [Fact]
    public void MusicAndEffectsFollowTheirSettings()
    {
        string save = Play.Start();
        SoundManager sound = SoundManager.instance;
        Assert.True(sound.musicMainMenuAudiosSource.isPlaying);
        Host.Press("INDIA", "OnPointerClick");
        Assert.True(sound.buttonClickSFX.isPlaying);

        // With MUSIC and SFX set to 0, a restart with the same save must leave both the music and
        // the click sound silent.
        PlayerPrefs.SetInt("MUSIC", 0);
        PlayerPrefs.SetInt("SFX", 0);
        Play.Start(save);
        Assert.False(SoundManager.instance.musicMainMenuAudiosSource.isPlaying);
        Host.Press("INDIA", "OnPointerClick");
        Assert.False(SoundManager.instance.buttonClickSFX.isPlaying);
    }

    [Fact]
    public void EachResultScreenSharesItsText()
    {
        Play.Start();
        PlayerPrefs.SetInt("TotalRuns", 42);
        // Sets the mission as not completed, the challenge as done and one ball played. Each
        // result panel is then activated in turn and shared.
        MissionManager.instance.isActiveMissionCompleted = false;
        ChallengeManager.instance.isChallengeDone = true;
        ScoreManager.instance.numOfBallPlayedinSession = 1;
        foreach (string panel in new[] { "GameOverPanel", "MissionResultPanel", "ChallengesResultPanel", "GameOverPanelMultiplayer" })
        {
            Engine.Objects.First(o => o.name == panel).SetActive(true);
            Host.Press(panel, "ShareScreenshot");
            // The challenge and multiplayer panels have their own share text. The other two share
            // the total runs, which is 42 here.
            Assert.Contains(panel == "ChallengesResultPanel" ? "I completed challenge" : panel == "GameOverPanelMultiplayer" ? "I have beaten Opponent score" : "My total runs are 42", FB.LastShare);
        }
    }

    [Fact]
    public void EffectsRunWithoutError()
    {
        TextWriter log = Console.Error;
        var errors = new StringWriter();
        // Captures error output, so any exception logged during the effects fails the test after
        // the output is restored.
        Console.SetError(errors);
        try
        {
            Play.Start(toMainScene: false);
            Host.Wait(0.1f);
            // The splash is visible at 0.1 s and gone by 0.3 s.
            Assert.True(Play.Active("SplashImage"));
            Host.Wait(0.2f);
            Assert.False(Play.Active("SplashImage"));
            Play.Until(() => GameObject.Find("GameManager") != null, 15);
            // The camera flash image is disabled at first, and the flash object turns inactive
            // within a second.
            Assert.False(GameObject.Find("CameraFlash").GetComponent<Image>().enabled);
            Play.Until(() => !Play.Active("CameraFlash"), 1);
            Host.Wait(3f);
            // After 3 more seconds, the single on-screen label must read a whole number from 55 to
            // 65.
            Assert.InRange(int.Parse(Engine.Labels.Single()), 55, 65);
            Play.Mode("MissionsModeSelection");
            GameObject button = GameObject.Find("MissionScreenPanel").transform.GetChild(0).gameObject;
            Vector3 rest = button.transform.position;
            Host.Wait(0.2f);
            // The first mission screen button dips below its rest position 0.2 s in. By 1.05 s it
            // is back at rest, to three decimal places.
            Assert.True(button.transform.position.y < rest.y);
            Host.Wait(0.85f);
            Assert.Equal(rest.y, button.transform.position.y, 3);
            Host.Press("MissionScreenPanel", "MissionScreenContinuePressed");
            Host.Wait(2f);
            Renderer batter = BatsManManager.instance.batsman.GetComponent<Renderer>();
            // The batter's second material takes the blue part of the batter color. The blob
            // shadow sits under the centre of the batter's bounds at a scale of 0.8.
            Assert.Equal(BatsManManager.instance.GetBatsManColor().b, batter.materials[1].colors["_Color"].b);
            Image shadow = BatsManManager.instance.batsman.GetComponent<Batsman>().blobShadow;
            Assert.Equal(batter.bounds.center.x, shadow.transform.position.x);
            Assert.Equal(0.8f, shadow.transform.localScale.x);
        }
        finally { Console.SetError(log); }
        Assert.DoesNotContain("Exception", errors.ToString());
    }
}
