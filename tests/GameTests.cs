/*
 * xUnit tests that drive the game through the engine stub: each builds the GamePlay screen through
 * Program, feeds it text commands, and checks the screen text Program returns, the console log and
 * static state. The constructor sends console output to a StringWriter, gives every test a fresh
 * temporary data folder, and resets the scene, the quit flag, Prefences and two PlayerController
 * static fields, since all are static and would carry over between tests. Parallel runs are turned
 * off for the same reason. Sounds, ads, videos, URLs and Android calls are checked through the
 * lines the stubs log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Log line for opening a store page, minus the package's last part; Store[5..] drops the
    /// leading "open " to match the URL passed inside an Android call.
    /// </summary>
    const string Store = "open https://play.google.com/store/apps/details?id=com.example.";
    readonly StringWriter log = new();
    string Log => log.ToString();
    UIController ui;

    public GameTests()
    {
        Console.SetOut(log);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // The stub's LoadScene empties the scene and coroutine lists, so no objects from an
        // earlier test keep ticking.
        SceneManager.LoadScene("GamePlay");
        Engine.quit = Prefences.IsVideoOn = false;
        Prefences.MyVideoInfo = default;
        PlayerController.UpdateLevelInfo = null;
        PlayerController.UpdateLevelBar = null;
    }

    string Play(params string[] lines)
    {
        // Built on first use, so a test can save prefs or write files before the scene exists.
        ui ??= Program.GamePlay();
        foreach (string line in lines)
            Program.Command(line);
        return Program.Screen(ui);
    }

    string GameOver(string line)
    {
        Play("StartMyGame", "wait 0.1");
        // Setting every entry of every platform to true makes the following hold end the game, as
        // DarkPartEndsGame asserts.
        LevelManager.Instance.platforms.ForEach(p => Array.Fill(p, true));
        return Play("hold 0.2", line, "wait 0.6");
    }

    [Fact]
    public void OpeningShowsSavedAndNextLevel()
    {
        PlayerPrefs.SetInt(Const.CURRENT_LEVEL, 3);
        // Saved level 3 shows as "level 3 next 4" with an empty bar.
        Assert.Equal("level 3 next 4 bar 0.00 game  shown: MainDialog HoldImage", Play());
    }

    /// <summary>
    /// Waiting leaves level 1 with 6 platforms; a short hold part-fills the bar; a 0.9 s hold
    /// completes level 1, giving level 2 and 8 platforms.
    /// </summary>
    [Theory]
    [InlineData("wait 0.6", "1 next 2 bar 0.00 game  shown:$", "BallSound", 6)]
    [InlineData("hold 0.25", "1 next 2 bar 0.[1-9]", "CrystalSound", 6)]
    [InlineData("hold 0.9", "2 next 3", "LevelComplete", 8)]
    public void StartMyGameThenHoldOrNot(string line, string screen, string sound, int platforms)
    {
        // screen is a regex fragment after "^level ", so "0.[1-9]" accepts any partly filled bar.
        Assert.Matches("^level " + screen, Play("StartMyGame", line));
        Assert.Contains("sound " + sound, Log);
        Assert.Equal(platforms, LevelManager.Instance.platforms.Count);
    }

    [Fact]
    public void DarkPartEndsGame()
    {
        Assert.EndsWith("shown: GameOverDialog", GameOver(""));
        Assert.Contains("sound GameOver", Log);
    }

    [Theory]
    [InlineData("RestartGame", "", true)]
    [InlineData("Home", " MainDialog", false)]
    public void AfterGameOverRebuildsLevel(string button, string shown, bool ballRestarted)
    {
        // Both buttons rebuild level 1 with no true platform entry; only RestartGame plays the
        // ball sound again.
        Assert.Equal("level 1 next 2 bar 0.00 game  shown:" + shown, GameOver(button));
        Assert.DoesNotContain(LevelManager.Instance.platforms, p => p.Contains(true));
        Assert.Equal(ballRestarted, Log.Contains("BallSound"));
    }

    [Fact]
    public void RateShareAndGameOverReachTheDevice()
    {
        Play("Rate", "Share", "GameOver");
        Assert.Contains(Store + "ballstack", Log);
        Assert.Contains("EXTRA_TEXT, " + Store[5..] + "ballstack)", Log);
        Assert.Contains("startActivity(android.content.Intent)", Log);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RewardedAdNeedsReadyAdAndSetsAddFinished()
    {
        Play("ShowRewardedAd");
        // Nothing is logged before ReadyAd, although the stub's IsReady is always true.
        Assert.Empty(Log);
        Play("ReadyAd", "ShowRewardedAd", "ShowAd", "ShowSkipVedioAd");
        // Relies on UnityAdsExample being the second component on the UI's object.
        Assert.True(((UnityAdsExample)ui.gameObject.components[1]).AddFinished);
        // (?s) lets .* cross lines, so this checks the three placements appear in this order.
        Assert.Matches("(?s)^ad rewardedVideo.*ad video.*ad skipvedio", Log);
    }

    static double SecondsToGamePlay(string app)
    {
        Application.identifier = app;
        Stopwatch clock = Stopwatch.StartNew();
        Program.StartScene();
        return clock.Elapsed.TotalSeconds;
    }

    [Fact]
    public void StartUpSavesCampaignVideoOrGoesOnWithout()
    {
        // Port 0 lets the server choose; the last word of its first output line is taken as its
        // address and set as http_proxy, so the stub's WWW requests reach it.
        Process server = Process.Start(new ProcessStartInfo("python3", "../../../../stubs/ad-server/server.py 0") { RedirectStandardOutput = true });
        Environment.SetEnvironmentVariable("http_proxy", "http://" + server.StandardOutput.ReadLine().Split(' ')[^1]);
        double campaign = SecondsToGamePlay("com.example.ballstack");
        bool video = Prefences.IsVideoOn && File.Exists(Application.persistentDataPath + "/videoFile.mp4");
        double none = SecondsToGamePlay("com.example.other");
        server.Kill();
        // The ballstack start-up leaves the flag on with a saved video file; the other app's
        // start-up turns it off, while the title from the first run remains.
        Assert.True(video && !Prefences.IsVideoOn && Prefences.MyVideoInfo.title == "Advertised Game");
        Assert.InRange(Math.Max(campaign, none), 2, 3);
        Prefences.IsVideoOn = true;
        // With the flag already on, start-up takes about 2.5 s longer and turns it off.
        Assert.InRange(SecondsToGamePlay("com.example.ballstack"), 4.5, 6);
        Assert.False(Prefences.IsVideoOn);
    }

    [Fact]
    public void GamePlayLoopsVideoAndLinksItsGame()
    {
        // An empty file is enough, since the stub's Prepare only checks that the file exists.
        File.WriteAllText(Application.persistentDataPath + "/videoFile.mp4", "");
        Prefences.IsVideoOn = true;
        Prefences.MyVideoInfo = ("com.example.advertised", "Advertised Game");
        Assert.EndsWith("game Advertised Game shown: MainDialog HoldImage MyVideoObject", Play("wait 2.5"));
        Assert.NotNull(ui.image.texture);
        Assert.DoesNotContain("MyVideoObject", Play("StartMyGame", "VideoLink", "hold 2"));
        // Four parts means "video " occurs three times, counting both Play lines and the stub's
        // "video stopped" line.
        Assert.Equal(4, Log.Split("video ").Length);
        Assert.Contains(Store + "advertised", Log);
    }
}
