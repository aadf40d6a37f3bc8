/*
 * Drives the game through Play sessions and checks the text that Do returns for the more-games
 * window, interstitial and rewarded ads, analytics events and saved content flags. Each test owns
 * one Play in a using declaration, so it is disposed when the test ends. Static switches such as
 * Scenes.MoreGamesDataURL, MoreGamesHelper.dataWWW, Advertisement.TestResult,
 * Advertisement.TestNoFill and PlayerPrefs keys are set directly between Do calls. Their effect
 * depends on where they are set relative to the commands that read them.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Keeps only the lines that start with "analytics: " and rejoins them with newlines, so the
    /// result has no trailing newline. For example, "ad: video\nanalytics: A\nanalytics: B\n"
    /// becomes "analytics: A\nanalytics: B", which is why expected strings below end without \n.
    /// </summary>
    private static string Analytics(string printed)
    {
        return string.Join("\n", printed.Split('\n').Where(line => line.StartsWith("analytics: ")));
    }

    [Fact]
    public void MoreGamesWindowShowsTheDownloadedListAndOpensEachGame()
    {
        using var play = new Play();
        // The wait lets the downloaded list be applied before the window is opened; the next test
        // shows that an earlier open leaves the window closed.
        string shown = play.Do("wait 0.1", "MoreGameWindow_Open", "show");
        Assert.Contains("MoreGamesWindowTitle: MORE GAMES\nMoreGameName1: Night Runner\nMoreGameName2: Day Jumper\nMoreGameName3: Moon Flyer\n"
            + "MoreGameImage1 [game1.png]\nMoreGameImage2 [game2.png]\nMoreGameImage3 [game3.png]\n", shown);

        // Four clicks yield exactly three open url lines, one per listed game, so one of the four
        // indexes opens nothing.
        Assert.Equal("open url: https://play.google.com/store/apps/details?id=com.example.game1\n"
            + "open url: https://play.google.com/store/apps/details?id=com.example.game2\n"
            + "open url: https://play.google.com/store/apps/details?id=com.example.game3\n",
            play.Do("onClickMoreGamesConcrete 0", "onClickMoreGamesConcrete 1", "onClickMoreGamesConcrete 2", "onClickMoreGamesConcrete 3"));

        Assert.DoesNotContain("MoreGames", play.Do("MoreGameWindow_Close", "show"));
    }

    [Fact]
    public void MoreGamesWindowStaysClosedUntilTheListCame()
    {
        using var play = new Play();
        // The first line is pressed before the downloaded list is applied.
        Assert.DoesNotContain("MoreGames", play.Do("MoreGameWindow_Open", "show"));

        // Binding to port 0 makes the system pick a free loopback port; stopping the listener
        // right away leaves a URL that nothing answers, so the download errors.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Scenes.MoreGamesDataURL = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/games.json";
        probe.Stop();
        // Cleared here so the final assert shows that the failed download leaves it empty instead
        // of keeping data from the first load.
        MoreGamesHelper.dataWWW = string.Empty;
        // Reloading the start scene starts the download again against the new URL.
        SceneManager.LoadSceneAsync(nameof(AllScenes.StartScreen));
        string printed = play.Do("wait 1", "MoreGameWindow_Open", "show");
        // Exactly one error line must be printed for the failed request.
        Assert.Single(printed.Split('\n'), line => line.StartsWith("WWW Error: "));
        Assert.DoesNotContain("MoreGames", printed);
        Assert.Equal(string.Empty, MoreGamesHelper.dataWWW);
    }

    [Fact]
    public void InterstitialComesWhenTheClicksReachedTheNumberAndTheSceneLoadsEitherWay()
    {
        using var play = new Play();
        // Startup counts 3 clicks; Play adds one after its check.
        string printed = play.Do("OnClick_Play", "wait 0.5", "show");
        Assert.DoesNotContain("ad: ", printed);
        Assert.Contains("Timer: 00:00", printed);

        printed = play.Do("OnClick_ToMainMenu", "wait 0.5", "show");
        Assert.DoesNotContain("ad: ", printed);
        Assert.Contains("PlayLabel: Run", printed);
        // The count stands at 8 after going back to the menu; the options open and close clicks
        // then bring the next Play check to the number.
        Assert.Equal(8, ADS.countADS);

        printed = play.Do("OnClick_OpenOptions", "OnClick_CloseOptions", "OnClick_Play", "wait 0.5", "show");
        // The video is shown before its two analytics events; the count restarts so that only the
        // Play click after the check remains, giving 1.
        Assert.Contains("ad: video\nanalytics: AD_INTERSITIAL_UNITY\nanalytics: AD_INTERSITIAL\n", printed);
        Assert.Contains("Timer: 00:00", printed);
        Assert.Equal(1, ADS.countADS);
    }

    [Fact]
    public void FinishedVideoContinuesTheRun()
    {
        using var play = new Play();
        // Set before the run starts so the run begins with that tutorial flag already marked done.
        PlayerPrefs.SetInt(GameController.TutorialNotSensorDoneKey, 1);
        play.Do("OnClick_Play", "wait 4.5");
        // Polls in half-second steps, at most 60 times (30 seconds), until the continue-for-ad
        // window appears; the loop body is empty because the condition does the work.
        for (int i = 0; i < 60 && !play.Do("wait 0.5", "show").Contains("LifeForADSWindow ["); i++)
        {
        }

        // The continue start and finish events come before the general rewarded events, and no
        // other analytics line is printed by the click.
        Assert.Equal("analytics: AD_REWARDED_CONTINUE_RUN_START\nanalytics: AD_REWARDED_CONTINUE_RUN_FINISH\n"
            + "analytics: AD_REWARDED_UNITY\nanalytics: AD_REWARDED", Analytics(play.Do("OnClick_ShowVideoADS")));
        Assert.DoesNotContain("LifeForADSWindow", play.Do("show"));
        // A time scale of 1 after the window closes shows that the run is moving again.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OnlyAFinishedVideoUnlocksAndAMissingOneGivesAToast()
    {
        using var play = new Play();
        // The unlock flag is read from IsLockSaveKey plus the Knight enum name and stays 0 until a
        // finished video sets it.
        string knight = StartScreenManager.IsLockSaveKey + GameController.CharacterTypes.Knight;
        // CharacterRight selects the knight, so Play stops on a locked hero and offers the video.
        play.Do("OnClick_CharacterRight", "OnClick_Play");

        // A skipped video is still shown, but nothing is unlocked.
        Advertisement.TestResult = ShowResult.Skipped;
        Assert.Contains("ad: rewardedVideo", play.Do("OnClick_ShowADSforPlay", "wait 0.1"));
        Assert.Equal(0, PlayerPrefs.GetInt(knight, 0));

        // With no fill, no video plays, and a toast is printed instead.
        Advertisement.TestNoFill = true;
        string printed = play.Do("OnClick_ShowADSforPlay", "wait 0.1");
        Assert.Contains("toast: No uploaded ads", printed);
        Assert.DoesNotContain("ad: ", printed);
        Assert.Equal(0, PlayerPrefs.GetInt(knight, 0));

        // Both switches are reset; only a filled and finished video sets the flag to 1.
        Advertisement.TestNoFill = false;
        Advertisement.TestResult = ShowResult.Finished;
        play.Do("OnClick_ShowADSforPlay", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt(knight, 0));
    }

    [Fact]
    public void EachEventTheStartScreenSendsAppearsOnce()
    {
        using var play = new Play();
        // Do with no commands returns the startup output: the control type, then the hero and the
        // location shown at start.
        Assert.Equal("analytics: BUTTON_STARTSCREEN_CONTROL_BUTTON\nanalytics: CONTENT_BEAR_0\nanalytics: CONTENT_SAHARA_0", Analytics(play.Do()));
        // Each click sends exactly one event, in click order; Play itself sends
        // BUTTON_STARTSCREEN_START once.
        Assert.Equal("analytics: BUTTON_STARTSCREEN_LIGHT_SENSOR\nanalytics: CONTENT_KNIGHT_0\nanalytics: CONTENT_ANCIENT_SYMMETRY_0\n"
            + "analytics: BUTTON_STARTSCREEN_MORE_GAMES\nanalytics: CONTENT_SAHARA_0\nanalytics: CONTENT_BEAR_0\nanalytics: BUTTON_STARTSCREEN_START",
            Analytics(play.Do("OnClick_ChangeCtrl_Sensor", "OnClick_CharacterRight", "OnClick_LevelRight", "OnClick_MoreGames",
                "OnClick_LevelLeft", "OnClick_CharacterLeft", "OnClick_Play")));
    }

    [Fact]
    public void ContentFlagsAreSavedAndReadBackInTheSceneAndAfterARestart()
    {
        using var play = new Play();
        // The result image path is built from persistentDataPath.
        Assert.Equal(Application.persistentDataPath + "/result.png", Var.PathResult);
        // Saved on the pause call after Awake.
        Assert.Contains("\"CloseGroupContent7\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

        // The flags are changed only in memory; a trip to the run and back must keep them, and the
        // restart below must read them back from the save.
        Var.CloseElementContent[2] = 0;
        Var.CloseGroupContent[5] = 0;
        Var.stepTutor = 2;
        play.Do("OnClick_Play", "OnClick_ToMainMenu");
        // CloseElementContent[5] is left untouched and keeps its saved 1, so only the changed
        // entries read 0.
        Assert.Equal((0, 0, 2, 1), (Var.CloseElementContent[2], Var.CloseGroupContent[5], Var.stepTutor, Var.CloseElementContent[5]));

        play.Restart();
        Assert.Equal((0, 0, 2, 1), (Var.CloseElementContent[2], Var.CloseGroupContent[5], Var.stepTutor, Var.CloseElementContent[5]));
    }
}
