using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RunningTests
{
    /// <summary>
    /// Plays from the start screen into a run without tutorials, up to the moment time runs.
    /// </summary>
    private static string Run(Play play, params string[] then)
    {
        PlayerPrefs.SetInt(GameController.TutorialNotSensorDoneKey, 1);
        PlayerPrefs.SetInt(GameController.TutorialSensorDoneKey, 1);
        return play.Do(new[] { "OnClick_Play", "wait 4.5" }.Concat(then).ToArray());
    }

    private static string Shown(string name)
    {
        return Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;
    }

    private static int Number(string name)
    {
        return int.Parse(Shown(name).Split(' ').Last());
    }

    private static int Clock()
    {
        return TimeSpan.ParseExact(Shown("Timer"), @"mm\:ss", null).Minutes * 60 + TimeSpan.ParseExact(Shown("Timer"), @"mm\:ss", null).Seconds;
    }

    /// <summary>
    /// Plays frame by frame: dodge switches day/night as a player would whenever the enemy coming at
    /// the hero is of the phase (true) or of the other phase (false); null leaves it. Logs what was
    /// printed, each enemy start and end, and a hit (time slowing) with the enemy nearest the hero.
    /// </summary>
    private static string Frames(Play play, double seconds, bool? dodge = null, Func<bool> until = null)
    {
        var enemies = Object.FindObjectsOfType<EnemyCtrl>().Where(e => e.gameObject.name.StartsWith("Sahara")).ToArray();
        var level = Object.FindObjectOfType<LevelContentManager>();
        var log = new StringBuilder();
        for (int frame = 0; frame < seconds * 60 && (until == null || !until()); frame++)
        {
            bool[] moving = enemies.Select(e => e._EnemyIsMove).ToArray();
            float scale = Time.timeScale;
            bool flip = dodge != null && enemies.Any(e => e._EnemyIsMove && e.transform.position.x > -1.5f && e.transform.position.x < 4
                && (e.gameObject.name.Contains("Day") == level._IsDay) == dodge);
            log.Append(play.Do(flip ? "OnClick_SwitchDayNight" : ""));
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i]._EnemyIsMove != moving[i])
                {
                    log.Append(moving[i] ? "end " + enemies[i].gameObject.name
                        : $"start {enemies[i].gameObject.name} at {enemies[i].transform.position.x:0.0}" + (moving[1 - i] ? ", other crossing" : "")).Append('\n');
                }
            }
            if (scale == 1 && Time.timeScale < 1)
            {
                var nearest = enemies.OrderBy(e => Math.Abs(e.transform.position.x)).First();
                log.Append($"hit {nearest.gameObject.name} at {Math.Abs(nearest.transform.position.x):0} in {(level._IsDay ? "Day" : "Night")}\n");
            }
        }
        return log.ToString();
    }

    private static int Count(string log, string pattern)
    {
        return Regex.Matches(log, pattern).Count;
    }

    [Fact]
    public void StartShowsTheChosenLevelAndHeroAndCountsDownInRealTime()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(GameController.TutorialNotSensorDoneKey, 1);
        PlayerPrefs.SetInt(StartScreenManager.IsLockSaveKey + "Knight", 1);
        PlayerPrefs.SetInt(StartScreenManager.IsLockSaveKey + "Rockies", 1);
        string start = play.Do("OnClick_CharacterRight", "OnClick_LevelLeft", "OnClick_Play", "show");
        Assert.Contains("StartTimer: \n", start);
        Assert.Contains("Background [bg_rockies_day]\nRoad [floor_day_rockies]\nKnight [Knight_run_1]\n", start);
        Assert.Single(Object.FindObjectsOfType<Animation2D_Characters>());
        Assert.Equal(0, Time.timeScale);

        Assert.Contains("StartTimer: 3\n", play.Do("wait 1.5", "show"));
        Assert.Contains("StartTimer: 2\n", play.Do("wait 1", "show"));
        Assert.Contains("StartTimer: 1\n", play.Do("wait 1", "show"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("StartTimer: Start!\n", play.Do("wait 1", "show"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("StartTimer: \n", play.Do("wait 2", "show"));
    }

    [Fact]
    public void ClockScoreAndMetersTickEachSecondAndTheRecordBadgeShowsWhenPassed()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(GameController.ScoreRecordSaveKey, 10);
        string first = Run(play, "wait 3", "show");
        Assert.Contains("Score: SCORE:  4\nMeters: Meters: 2\nTimer: 00:01\n", first);
        string second = play.Do("wait 1", "show");
        Assert.Contains("Score: SCORE:  8\nMeters: Meters: 4\nTimer: 00:02\n", second);
        Assert.DoesNotContain("NewRecord", second);
        Assert.Contains("Score: SCORE:  12\nMeters: Meters: 7\nTimer: 00:03\nStartTimer: \nNewRecord [NewRecord]\n", play.Do("wait 1", "show"));

        Frames(play, 60, dodge: true);
        Assert.Matches(@"^01:0\d$", Shown("Timer"));
        Assert.InRange(Number("Meters"), (int)(Clock() * 2.4) - 1, (int)(Clock() * 2.4));
    }

    [Fact]
    public void SpeedRisesToItsMaximumAndDrivesRoadHeroAndEnemies()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(GameController.TutorialNotSensorDoneKey, 1);
        play.Do("OnClick_Play", "wait 3.5");
        var road = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.gameObject.name == "Road");
        var hero = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.gameObject.name == "JellyBear");
        Assert.Equal(2, SpriteTilingHelper.TilingSpeedCoefficient);
        Assert.Equal(20, road.size.x);

        play.Do("wait 3");
        Assert.Equal(8, SpriteTilingHelper.TilingSpeedCoefficient);
        float width = road.size.x;
        int frames = 0;
        for (int i = 0; i < 60; i++)
        {
            Sprite sprite = hero.sprite;
            play.Do("");
            frames += hero.sprite == sprite ? 0 : 1;
        }
        Assert.InRange(road.size.x - width, 7.8f, 8.2f);
        Assert.InRange(frames, 18, 22);

        play.Do("wait 1");
        var enemy = Object.FindObjectsOfType<EnemyCtrl>().First(e => e._EnemyIsMove).transform;
        float x = enemy.position.x;
        play.Do("wait 0.5");
        Assert.InRange(x - enemy.position.x, 11.5f, 12.5f);
        Assert.Equal(8, SpriteTilingHelper.TilingSpeedCoefficient);
    }

    [Fact]
    public void EnemiesComeFromTheRightAndEachAvoidedOneCountsForItsOwnType()
    {
        using var play = new Play();
        Run(play);
        string log = Frames(play, 16, dodge: true);
        Application.internetReachability = NetworkReachability.NotReachable;
        log += Frames(play, 12);

        Assert.Equal(Count(log, "start "), Count(log, @"start Sahara_(Day|Night)Enemy at 79\.6"));
        Assert.Contains("start Sahara_NightEnemy at 79.6, other crossing", log);
        int day = Count(log, "end Sahara_DayEnemy"), night = Count(log, "end Sahara_NightEnemy");
        Assert.True(day > 0 && night > 0);
        Assert.Equal(day, PlayerPrefs.GetInt(AchiveManager.AvoidDayEnemyCountSaveKey, 0));
        Assert.Equal(night, PlayerPrefs.GetInt(AchiveManager.AvoidNightEnemyCountSaveKey, 0));
        Assert.Equal(1, Count(log, "sound: lose"));
        Assert.Equal(4 * Clock() + day + night, PlayerPrefs.GetInt(GameController.ScoreSaveKey, 0));
    }

    [Fact]
    public void OneTypeComesAtMostTwiceInARow()
    {
        using var play = new Play();
        Run(play);
        GameObject.FindWithTag("Left point").transform.position = new Vector3(70, 0, 0);
        string log = Frames(play, 90);
        string types = string.Concat(Regex.Matches(log, @"start Sahara_(\w)").Select(m => m.Groups[1].Value));
        Assert.True(types.Length > 60, types);
        Assert.DoesNotContain("DDD", types);
        Assert.DoesNotContain("NNN", types);
        Assert.Equal(Count(log, "end Sahara_NightEnemy"), PlayerPrefs.GetInt(AchiveManager.AvoidNightEnemyCountSaveKey, 0));
    }

    [Fact]
    public void OnlyAnEnemyOfThePhaseHitsTheHero()
    {
        using var play = new Play();
        Run(play);
        string dodged = Frames(play, 12, dodge: true);
        Assert.Contains("end Sahara_DayEnemy", dodged);
        Assert.Contains("end Sahara_NightEnemy", dodged);
        Assert.DoesNotContain("hit", dodged);

        string met = Frames(play, 6, dodge: false, until: () => Time.timeScale < 1);
        Assert.Matches(@"^hit Sahara_(Day|Night)Enemy at [01] in \1\n$", met.Substring(met.IndexOf("hit")));
    }

    [Fact]
    public void SwitchSwapsLevelButtonsAndEnemiesAndNothingAfterGameOver()
    {
        using var play = new Play();
        Run(play);
        string night = play.Do("OnClick_SwitchDayNight", "show");
        Assert.Contains("DayNightSwitcher [btn_switch_night]\nToMainMenu [ToMenu_Night]\n", night);
        Assert.Contains("Background [bg_sahara_night_]\nRoad [floor_sahara_night]\n", night);
        Assert.Contains("Sahara_DayEnemyShadow [Sahara_DayEnemy_shadow]\nSahara_NightEnemy [Sahara_NightEnemy]\n", night);
        string day = play.Do("OnClick_SwitchDayNight", "SetIsDay_OnlyForSensor false", "show");
        Assert.Contains("DayNightSwitcher [btn_switch_day]\nToMainMenu [ToMenu_Day]\n", day);
        Assert.Contains("Background [bg_sahara_day_]\nRoad [floor_sahara_day]\n", day);
        Assert.Contains("Sahara_DayEnemy [Sahara_DayEnemy]\nSahara_NightEnemyShadow [Sahara_NightEnemy_shadow]\n", day);

        Application.internetReachability = NetworkReachability.NotReachable;
        string over = play.Do("wait 12", "show");
        Assert.Contains("GameOverText", over);
        Assert.Equal(over.Substring(over.IndexOf("Score")), play.Do("OnClick_SwitchDayNight", "show"));

        play.Restart();
        string sensor = play.Do("OnClick_ChangeCtrl_Sensor", "OnClick_Play", "wait 4.5", "show");
        Assert.DoesNotContain("DayNightSwitcher", sensor);
        Assert.Contains("Background [bg_sahara_night_]", play.Do("SetIsDay_OnlyForSensor false", "SetIsDay_OnlyForSensor false", "show"));
        Assert.Contains("Background [bg_sahara_day_]", play.Do("SetIsDay_OnlyForSensor true", "show"));
    }

    [Fact]
    public void AHitWithoutNetworkEndsTheRunAndSavesScoreRecordAndMeters()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(GameController.ScoreRecordSaveKey, 10);
        Run(play);
        Application.internetReachability = NetworkReachability.NotReachable;
        string over = play.Do("wait 12", "show");
        Assert.Contains("sound: lose", over);
        Assert.Contains("GameOverText(Clone): Game over", over);
        Assert.DoesNotContain("LifeForADSWindow", over);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Number("Score"), PlayerPrefs.GetInt(GameController.ScoreSaveKey, 0));
        Assert.Equal(Number("Score"), PlayerPrefs.GetInt(GameController.ScoreRecordSaveKey, 0));
        Assert.Equal(1, PlayerPrefs.GetInt(GameController.newRecordSaveKey, 0));
        Assert.Equal(Number("Meters"), PlayerPrefs.GetInt(RunningManager.MetersCountSaveKey, 0));
        Assert.Equal(-1, PlayerPrefs.GetInt(RunningManager.SecondsCountSaveKey, -1));

        play.Restart();
        PlayerPrefs.SetInt(GameController.ScoreRecordSaveKey, 1000);
        Run(play);
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Contains("sound: lose", play.Do("wait 12"));
        Assert.Equal(Number("Score"), PlayerPrefs.GetInt(GameController.ScoreSaveKey, 0));
        Assert.Equal(1000, PlayerPrefs.GetInt(GameController.ScoreRecordSaveKey, 0));
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.newRecordSaveKey, 1));
    }

    [Fact]
    public void FirstHitOffersAContinueForAVideoAndTheNextHitOrNoTapEndsTheRun()
    {
        using var play = new Play();
        Run(play);
        string hit = Frames(play, 15, until: () => Shown("TimerADS") != null) + play.Do("show");
        Assert.Contains("hit Sahara", hit);
        Assert.Contains("TimerADS: 5\n", hit);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("TimerADS: 4\n", play.Do("wait 1", "show"));

        Assert.Contains("ad: rewardedVideo", play.Do("OnClick_ShowVideoADS", ""));
        Assert.InRange(SpriteTilingHelper.TilingSpeedCoefficient, 2, 2.5f);
        Assert.Null(Shown("TimerADS"));
        Assert.Equal(1, Time.timeScale);
        string end = Frames(play, 20, until: () => Shown("GameOverText(Clone)") != null);
        Assert.Contains("sound: lose", end);
        Assert.DoesNotContain("TimerADS", end + play.Do("show"));

        play.Restart();
        Run(play);
        Frames(play, 15, until: () => Shown("TimerADS") != null);
        string timeout = play.Do("wait 4.5", "show");
        Assert.DoesNotContain("sound: lose", timeout);
        timeout = play.Do("wait 1", "show");
        Assert.Contains("sound: lose", timeout);
        Assert.DoesNotContain("TimerADS", timeout);
        Assert.Contains("GameOverText(Clone): Game over", timeout);
    }

    [Fact]
    public void FirstRunOfAControlTypeTeachesTheSwitchOnce()
    {
        using var play = new Play();
        string day = play.Do("OnClick_Play", "wait 4.5", "wait 1", "OnClick_SwitchDayNight", "wait 2.2", "show");
        Assert.Contains("TutorialHint [", day);
        Assert.Contains("Background [bg_sahara_day_]", day);
        Assert.Equal(0, Time.timeScale);

        play.Do("OnClick_SwitchDayNight", "wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt(AchiveManager.AvoidDayEnemyCountSaveKey, 0));
        Assert.Equal(0, PlayerPrefs.GetInt(AchiveManager.AvoidNightEnemyCountSaveKey, 0));
        Assert.Contains("TutorialHint [", play.Do("wait 3", "show"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.TutorialNotSensorDoneKey, 0));

        string done = play.Do("OnClick_SwitchDayNight", "wait 4", "show");
        Assert.Contains("analytics: BUTTON_GAME_TUTORIAL_CONTROL_BUTTON_TUTORIAL_COMPLETE", done);
        Assert.DoesNotContain("TutorialHint", done);
        Assert.Equal(1, PlayerPrefs.GetInt(GameController.TutorialNotSensorDoneKey, 0));
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.TutorialSensorDoneKey, 0));

        Assert.DoesNotContain("TutorialHint", play.Do("OnClick_ToMainMenu", "wait 1", "OnClick_Play", "wait 7.7", "show"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("TutorialHint [", play.Do("OnClick_ToMainMenu", "wait 1", "OnClick_ChangeCtrl_Sensor", "OnClick_Play", "wait 7.7", "show"));
    }

    [Fact]
    public void BackToTheMenuCountsTheRunIntoTasksAndLoadsTheStartScreen()
    {
        using var play = new Play();
        Run(play, "wait 5");
        ADS.countADS = 9;
        string back = play.Do("OnClick_ToMainMenu", "wait 1", "show");
        Assert.Contains("sound: click\nad: video\nanalytics: AD_INTERSITIAL_UNITY", back);
        Assert.Contains("PlayButton [btn_play]", back);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(7, PlayerPrefs.GetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0));
        Assert.Equal(3, PlayerPrefs.GetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, 0));
    }

    private static int Task(string key, string part = null)
    {
        return PlayerPrefs.GetInt(key + (part ?? TaskManager.Count_SupportSaveKey), 0);
    }

    [Fact]
    public void TasksGainOnlyWhenHeroAndOrLocationMatchAndGiveAStarAtTheTarget()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(StartScreenManager.IsLockSaveKey + "Knight", 1);
        PlayerPrefs.SetInt(StartScreenManager.IsLockSaveKey + "Rockies", 1);
        PlayerPrefs.SetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 5);
        PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, 6);
        PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 7);
        Run(play, "wait 5");
        Assert.DoesNotContain("ad: video", play.Do("OnClick_ToMainMenu", "wait 1"));
        Assert.Equal(0, Task(TaskManager.TaskRunMetersLocationInfoSaveKey));
        Assert.Equal(1, Task(TaskManager.TaskRunMetersLocationInfoSaveKey, TaskManager.StarsCount_SupportSaveKey));
        Assert.Equal(1, PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersLocationInfo_I, 0));
        Assert.Equal(9, Task(TaskManager.TaskRunSecondsCharacterInfoSaveKey));
        Assert.Equal(0, Task(TaskManager.TaskRunSecondsCharacterInfoSaveKey, TaskManager.StarsCount_SupportSaveKey));
        Assert.Equal(1, Task(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey, TaskManager.StarsCount_SupportSaveKey));
        Assert.Equal(3, Task(TaskManager.TaskRunSecondsLocationInfoSaveKey));

        // Knight in the desert: only the location tasks still on the desert gain.
        play.Do("OnClick_CharacterRight", "OnClick_Play", "wait 4.5", "wait 5", "OnClick_ToMainMenu", "wait 1");
        Assert.Equal(0, Task(TaskManager.TaskRunMetersLocationInfoSaveKey));
        Assert.Equal(6, Task(TaskManager.TaskRunSecondsLocationInfoSaveKey));
        Assert.Equal(7, Task(TaskManager.TaskRunMetersCharacterInfoSaveKey));
        Assert.Equal(9, Task(TaskManager.TaskRunSecondsCharacterInfoSaveKey));
        Assert.Equal(7, Task(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey));

        // Jelly bear in the mountains: only the hero tasks gain.
        play.Do("OnClick_CharacterLeft", "OnClick_LevelLeft", "OnClick_Play", "wait 4.5", "wait 5", "OnClick_ToMainMenu", "wait 1");
        Assert.Equal(1, Task(TaskManager.TaskRunMetersCharacterInfoSaveKey, TaskManager.StarsCount_SupportSaveKey));
        Assert.Equal(1, Task(TaskManager.TaskRunSecondsCharacterInfoSaveKey, TaskManager.StarsCount_SupportSaveKey));
        Assert.Equal(6, Task(TaskManager.TaskRunSecondsLocationInfoSaveKey));
        Assert.Equal(7, Task(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey));
    }
}
