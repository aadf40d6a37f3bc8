using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static AchiveManager;
using static GameController;
using static StartScreenManager;
using static TaskManager;
using Object = UnityEngine.Object;

public class RunningTests
{
    /// <summary>
    /// From the start screen into a run without tutorial, until just after time runs.
    /// </summary>
    private static string Run(Play play, params string[] then)
    {
        // Both tutorial flags are set, so no hint stops the run; wait 4.5 covers the start
        // countdown.
        Set(TutorialNotSensorDoneKey);
        Set(TutorialSensorDoneKey);
        return play.Do(new[] { "OnClick_Play", "wait 4.5" }.Concat(then).ToArray());
    }

    private static string Shown(string name)
    {
        return Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;
    }

    private static int Number(string name)
    {
        // Takes the last space-separated word, e.g. "SCORE:  12" gives 12.
        return int.Parse(Shown(name).Split(' ').Last());
    }

    private static int Clock()
    {
        string[] clock = Shown("Timer").Split(':');
        // "01:05" gives 65 seconds.
        return int.Parse(clock[0]) * 60 + int.Parse(clock[1]);
    }

    /// <summary>
    /// Plays frame by frame, switching as a player would when the enemy coming at the hero is of the
    /// phase (dodge) or not (false). Logs the prints, each enemy's start and end, and a hit.
    /// </summary>
    private static string Frames(Play play, double seconds, bool? dodge = null, Func<bool> until = null)
    {
        // Only the desert enemies, the level a fresh Play starts on.
        var enemies = Object.FindObjectsOfType<EnemyCtrl>().Where(e => e.gameObject.name.StartsWith("Sahara")).ToArray();
        string[] names = enemies.Select(e => e.gameObject.name).ToArray();
        var level = Object.FindObjectOfType<LevelContentManager>();
        var log = new StringBuilder();
        // Each empty line plays one frame, 60 to a second, as the speed test counts them.
        for (int frame = 0; frame < seconds * 60 && (until == null || !until()); frame++)
        {
            bool[] moving = enemies.Select(e => e._EnemyIsMove).ToArray();
            float scale = Time.timeScale;
            // Only an enemy between x -1.5 and 4, in front of the hero, makes the player switch.
            bool flip = dodge != null && enemies.Any(e => e._EnemyIsMove && e.transform.position.x > -1.5f && e.transform.position.x < 4
                && (e.gameObject.name.Contains("Day") == level._IsDay) == dodge);
            log.Append(play.Do(flip ? "OnClick_SwitchDayNight" : ""));
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i]._EnemyIsMove != moving[i])
                {
                    log.Append(moving[i] ? "end " + names[i]
                        : $"start {names[i]} at {enemies[i].transform.position.x:0.0}" + (moving[1 - i] ? ", other crossing" : "")).Append('\n');
                }
            }
            // A hit is the frame where timeScale drops from 1; the enemy nearest x 0 is taken as
            // the one that hit.
            if (scale == 1 && Time.timeScale < 1)
            {
                var nearest = enemies.OrderBy(e => Math.Abs(e.transform.position.x)).First();
                log.Append($"hit {nearest.gameObject.name} at {Math.Abs(nearest.transform.position.x):0} in {(level._IsDay ? "Day" : "Night")}\n");
            }
        }
        return log.ToString();
    }

    private static void Set(string key, int value = 1)
    {
        PlayerPrefs.SetInt(key, value);
    }

    private static int Get(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    private static int Count(string log, string pattern)
    {
        return Regex.Matches(log, pattern).Count;
    }

    [Fact]
    public void StartShowsTheChosenLevelAndHeroAndCountsDownInRealTime()
    {
        using var play = new Play();
        Set(TutorialNotSensorDoneKey);
        Set(IsLockSaveKey + "Knight");
        Set(IsLockSaveKey + "Rockies");
        string start = play.Do("OnClick_CharacterRight", "OnClick_LevelLeft", "OnClick_Play", "wait 0.5", "show");
        Assert.Contains("StartTimer: \n", start);
        Assert.Contains("Background [bg_rockies_day]\nRoad [floor_day_rockies]\nKnight [Knight_run_1]\n", start);
        Assert.Single(Object.FindObjectsOfType<Animation2D_Characters>());
        // The countdown goes on at timeScale 0, so it runs on unscaled time.
        Assert.Equal(0, Time.timeScale);

        Assert.Contains("StartTimer: 3\n", play.Do("wait 1.5", "show"));
        Assert.Contains("StartTimer: 2\n", play.Do("wait 1", "show"));
        Assert.Contains("StartTimer: 1\n", play.Do("wait 1", "show"));
        Assert.Contains("StartTimer: Start!\n", play.Do("wait 1", "show"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("StartTimer: \n", play.Do("wait 2", "show"));
    }

    [Fact]
    public void ClockScoreAndMetersTickEachSecondAndTheRecordBadgeShowsWhenPassed()
    {
        using var play = new Play();
        Set(ScoreRecordSaveKey, 8);
        string first = Run(play, "wait 3", "show");
        // Score gains 4 a second and meters about 2.4: 2, 4, then 7 at 3 seconds.
        Assert.Contains("Score: SCORE:  4\nMeters: Meters: 2\nTimer: 00:01\n", first);
        string second = play.Do("wait 1", "show");
        Assert.Contains("Score: SCORE:  8\nMeters: Meters: 4\nTimer: 00:02\n", second);
        // With the record at 8, score 8 shows no badge and 12 does: the record must be passed, not
        // reached.
        Assert.DoesNotContain("NewRecord", second);
        Assert.Contains("Score: SCORE:  12\nMeters: Meters: 7\nTimer: 00:03\nStartTimer: \nNewRecord [NewRecord]\n", play.Do("wait 1", "show"));

        // Dodging keeps the run alive for the whole minute.
        Frames(play, 60, dodge: true);
        Assert.Matches(@"^01:0\d$", Shown("Timer"));
        // Meters are seconds times 2.4 rounded down, one less allowed; at 65 seconds, 155 or 156.
        Assert.InRange(Number("Meters"), (int)(Clock() * 2.4) - 1, (int)(Clock() * 2.4));
    }

    [Fact]
    public void SpeedRisesToItsMaximumAndDrivesRoadHeroAndEnemies()
    {
        using var play = new Play();
        Set(TutorialNotSensorDoneKey);
        play.Do("OnClick_Play", "wait 3.5");
        var road = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.gameObject.name == "Road");
        var hero = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.gameObject.name == "JellyBear");
        // Speed starts at coefficient 2 and reaches 8 three seconds later, where it stays.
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
        // At coefficient 8 the road grows about 8 units over 60 frames, one second.
        Assert.InRange(road.size.x - width, 7.8f, 8.2f);
        Assert.InRange(frames, 18, 22);

        play.Do("wait 1");
        var enemy = Object.FindObjectsOfType<EnemyCtrl>().First(e => e._EnemyIsMove).transform;
        float x = enemy.position.x;
        play.Do("wait 0.5");
        // About 12 units in half a second, 24 a second at full speed.
        Assert.InRange(x - enemy.position.x, 11.5f, 12.5f);
        Assert.Equal(8, SpriteTilingHelper.TilingSpeedCoefficient);
    }

    [Fact]
    public void EnemiesComeFromTheRightCountForTheirTypeWhenAvoidedAndHitOnlyInTheirPhase()
    {
        using var play = new Play();
        Run(play);
        // Stops at the first avoided enemy to check the count is right as soon as it ends.
        string log = Frames(play, 16, dodge: true, until: () => Get(AvoidDayEnemyCountSaveKey) + Get(AvoidNightEnemyCountSaveKey) > 0);
        Assert.Equal(Count(log, "end Sahara_DayEnemy"), Get(AvoidDayEnemyCountSaveKey));
        log += Frames(play, 10, dodge: true);
        Assert.DoesNotContain("hit", log);
        // Without network the first hit ends the run, with no offer of a video.
        Application.internetReachability = NetworkReachability.NotReachable;
        log += Frames(play, 12, dodge: false);
        // \1 ties the hit enemy's type to the phase shown when it hit.
        Assert.Matches(@"hit Sahara_(Day|Night)Enemy at [01] in \1\n", log);

        // Every enemy starts at x 79.6.
        Assert.DoesNotMatch(@"start .* at (?!79\.6)", log);
        // A night enemy can start while the other one is still crossing.
        Assert.Contains("start Sahara_NightEnemy at 79.6, other crossing", log);
        int day = Count(log, "end Sahara_DayEnemy"), night = Count(log, "end Sahara_NightEnemy");
        Assert.True(day > 0 && night > 0);
        Assert.Equal(day, Get(AvoidDayEnemyCountSaveKey));
        Assert.Equal(night, Get(AvoidNightEnemyCountSaveKey));
        Assert.Equal(1, Count(log, "sound: lose"));
        // 4 points a second plus 1 per avoided enemy: 30 seconds and 5 avoided give 125.
        Assert.Equal(4 * Clock() + day + night, Get(ScoreSaveKey));
    }

    [Fact]
    public void OneTypeComesAtMostTwiceInARow()
    {
        using var play = new Play();
        Run(play);
        // Near the 79.6 start, so crossings end soon and over 60 enemies come in 90 seconds
        // without any switching.
        GameObject.FindWithTag("Left point").transform.position = new Vector3(70, 0, 0);
        string log = Frames(play, 90);
        string types = string.Concat(Regex.Matches(log, @"start Sahara_(\w)").Select(m => m.Groups[1].Value));
        Assert.True(types.Length > 60, types);
        Assert.DoesNotContain("DDD", types);
        Assert.DoesNotContain("NNN", types);
        Assert.Equal(Count(log, "end Sahara_NightEnemy"), Get(AvoidNightEnemyCountSaveKey));
    }

    [Fact]
    public void SwitchSwapsLevelButtonsAndEnemiesAndNothingAfterGameOver()
    {
        using var play = new Play();
        Run(play);
        string night = play.Do("OnClick_SwitchDayNight", "show");
        // After a switch, no waiting enemy has its collider on.
        Assert.DoesNotContain(Object.FindObjectsOfType<EnemyCtrl>(), e => !e._EnemyIsMove && e.GetComponent<Collider2D>().enabled);
        Assert.Contains("DayNightSwitcher [btn_switch_night]\nToMainMenu [ToMenu_Night]\n", night);
        Assert.Contains("Background [bg_sahara_night_]\nRoad [floor_sahara_night]\n", night);
        Assert.Contains("Sahara_DayEnemyShadow [Sahara_DayEnemy_shadow]\nSahara_NightEnemy [Sahara_NightEnemy]\n", night);
        // In button control SetIsDay_OnlyForSensor changes nothing: the level stays day.
        string day = play.Do("OnClick_SwitchDayNight", "SetIsDay_OnlyForSensor false", "show");
        Assert.DoesNotContain(Object.FindObjectsOfType<EnemyCtrl>(), e => !e._EnemyIsMove && e.GetComponent<Collider2D>().enabled);
        Assert.Contains("DayNightSwitcher [btn_switch_day]\nToMainMenu [ToMenu_Day]\n", day);
        Assert.Contains("Background [bg_sahara_day_]\nRoad [floor_sahara_day]\n", day);
        Assert.Contains("Sahara_DayEnemy [Sahara_DayEnemy]\nSahara_NightEnemyShadow [Sahara_NightEnemy_shadow]\n", day);

        Application.internetReachability = NetworkReachability.NotReachable;
        string over = play.Do("wait 12", "show");
        Assert.Contains("GameOverText", over);
        // After game over a switch prints and changes nothing from the score down.
        Assert.Equal(over.Substring(over.IndexOf("Score")), play.Do("OnClick_SwitchDayNight", "show"));

        play.Restart();
        string sensor = play.Do("OnClick_ChangeCtrl_Sensor", "OnClick_Play", "wait 4.5", "show");
        Assert.DoesNotContain("DayNightSwitcher", sensor);
        // Repeating false keeps night; the value sets the phase, it does not toggle it.
        Assert.Contains("Background [bg_sahara_night_]", play.Do("SetIsDay_OnlyForSensor false", "SetIsDay_OnlyForSensor false", "show"));
        Assert.Contains("Background [bg_sahara_day_]", play.Do("SetIsDay_OnlyForSensor true", "show"));
    }

    [Fact]
    public void AHitWithoutNetworkEndsTheRunAndSavesScoreRecordAndMeters()
    {
        using var play = new Play();
        Set(ScoreRecordSaveKey, 10);
        Run(play);
        Application.internetReachability = NetworkReachability.NotReachable;
        string over = play.Do("wait 12", "show");
        Assert.Contains("sound: lose", over);
        Assert.Contains("GameOverText(Clone): Game over", over);
        Assert.DoesNotContain("LifeForADSWindow", over);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Number("Score"), Get(ScoreSaveKey));
        Assert.Equal(Number("Score"), Get(ScoreRecordSaveKey));
        Assert.Equal(1, Get(newRecordSaveKey));
        Assert.Equal(Number("Meters"), Get(RunningManager.MetersCountSaveKey));
        // The seconds key is absent after a run ends this way.
        Assert.Equal(-1, PlayerPrefs.GetInt(RunningManager.SecondsCountSaveKey, -1));

        play.Restart();
        Set(ScoreRecordSaveKey, 1000);
        Run(play);
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Contains("sound: lose", play.Do("wait 12"));
        Assert.Equal(1000, Get(ScoreRecordSaveKey));
        // A run under the record writes 0 to newRecordSaveKey rather than leaving it unset.
        Assert.Equal(0, PlayerPrefs.GetInt(newRecordSaveKey, 1));
    }

    [Fact]
    public void FirstHitOffersAContinueForAVideoAndTheNextHitOrNoTapEndsTheRun()
    {
        using var play = new Play();
        Run(play);
        // With network, the first hit opens the continue window, TimerADS from 5, with time
        // stopped.
        string hit = Frames(play, 15, until: () => Shown("TimerADS") != null) + play.Do("show");
        Assert.Contains("TimerADS: 5\n", hit);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("TimerADS: 4\n", play.Do("wait 1", "show"));

        Assert.Contains("ad: rewardedVideo", play.Do("OnClick_ShowVideoADS", ""));
        // After the video the speed starts over from about 2.
        Assert.InRange(SpriteTilingHelper.TilingSpeedCoefficient, 2, 2.5f);
        Assert.Null(Shown("TimerADS"));
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("sound: lose", Frames(play, 6, dodge: true));
        string end = Frames(play, 20, dodge: false, until: () => Shown("GameOverText(Clone)") != null);
        Assert.Contains("sound: lose", end);
        // The second hit ends the run with no second offer.
        Assert.DoesNotContain("TimerADS", end + play.Do("show"));

        play.Restart();
        Run(play);
        Frames(play, 15, until: () => Shown("TimerADS") != null);
        // With no tap, the run ends between 4.5 and 5.5 seconds after the window opens.
        Assert.DoesNotContain("sound: lose", play.Do("wait 4.5"));
        string timeout = play.Do("wait 1", "show");
        Assert.Contains("sound: lose", timeout);
        Assert.DoesNotContain("TimerADS", timeout);
    }

    [Fact]
    public void FirstRunOfAControlTypeTeachesTheSwitchOnce()
    {
        using var play = new Play();
        // No tutorial flag is set, so this first button run shows the hint and stops time.
        string day = play.Do("OnClick_Play", "wait 4.5", "wait 1", "OnClick_SwitchDayNight", "wait 2.2", "show");
        Assert.Contains("TutorialHint [", day);
        Assert.Contains("Background [bg_sahara_day_]", day);
        Assert.Equal(0, Time.timeScale);

        play.Do("OnClick_SwitchDayNight", "wait 2");
        Assert.Equal(1, Time.timeScale);
        // The day enemy met in the tutorial counts as avoided.
        Assert.Equal(1, Get(AvoidDayEnemyCountSaveKey));
        Assert.Equal(0, Get(AvoidNightEnemyCountSaveKey));
        Assert.Contains("TutorialHint [", play.Do("wait 3", "show"));
        Assert.Equal(0, Time.timeScale);

        string done = play.Do("OnClick_SwitchDayNight", "wait 4", "show");
        Assert.Contains("analytics: BUTTON_GAME_TUTORIAL_CONTROL_BUTTON_TUTORIAL_COMPLETE", done);
        Assert.DoesNotContain("TutorialHint", done);
        // Only the button tutorial is marked done; the sensor one still shows on its first run.
        Assert.Equal(1, Get(TutorialNotSensorDoneKey));
        Assert.Equal(0, Get(TutorialSensorDoneKey));

        Assert.DoesNotContain("TutorialHint", play.Do("OnClick_ToMainMenu", "wait 1", "OnClick_Play", "wait 7.7", "show"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("TutorialHint [", play.Do("OnClick_ToMainMenu", "wait 1", "OnClick_ChangeCtrl_Sensor", "OnClick_Play", "wait 7.7", "show"));
    }

    [Fact]
    public void BackToTheMenuCountsTheRunIntoTasksAndLoadsTheStartScreen()
    {
        using var play = new Play();
        Run(play, "wait 5");
        // At 9 this return to the menu shows an interstitial; a fresh Play starts at 0 and shows
        // none, as the tasks test checks.
        ADS.countADS = 9;
        string back = play.Do("OnClick_ToMainMenu", "wait 1", "show");
        Assert.Contains("sound: click\nad: video\nanalytics: AD_INTERSITIAL_UNITY", back);
        Assert.Contains("PlayButton [btn_play]", back);
        Assert.Equal(1, Time.timeScale);
        // A 5 second desert run with the jelly bear adds 7 meters and 3 seconds.
        Assert.Equal(7, Task(TaskRunMetersLocationInfoSaveKey));
        Assert.Equal(3, Task(TaskRunSecondsCharacterInfoSaveKey));
    }

    private static int Task(string key, bool stars = false)
    {
        return Get(key + (stars ? StarsCount_SupportSaveKey : Count_SupportSaveKey));
    }

    [Fact]
    public void TasksGainOnlyWhenHeroAndOrLocationMatchAndGiveAStarAtTheTarget()
    {
        using var play = new Play();
        // The six tasks: meters or seconds, by location, hero or both.
        string ml = TaskRunMetersLocationInfoSaveKey, mc = TaskRunMetersCharacterInfoSaveKey, mb = TaskRunMetersCharacterLocationInfoSaveKey;
        string sl = TaskRunSecondsLocationInfoSaveKey, sc = TaskRunSecondsCharacterInfoSaveKey, sb = TaskRunSecondsCharacterLocationInfoSaveKey;
        Set(IsLockSaveKey + "Knight");
        Set(IsLockSaveKey + "Rockies");
        Set(ml + Count_SupportSaveKey, 5);
        Set(sc + Count_SupportSaveKey, 6);
        Set(sb + Count_SupportSaveKey, 7);
        Run(play, "wait 5");
        Assert.DoesNotContain("ad: video", play.Do("OnClick_ToMainMenu", "wait 1"));
        Assert.Equal(0, Task(ml));
        Assert.Equal(1, Task(ml, true));
        // 5 plus 7 meters reached the target: the count went back to 0, one star was given and the
        // checked flag set.
        Assert.Equal(1, Get(TaskScoreNeedChekedSaveKey + TaskRunMetersLocationInfo_I));
        // 6 plus this run's 3 seconds, still without a star.
        Assert.Equal(9, Task(sc));
        Assert.Equal(1, Task(sb, true));
        // This run's 3 seconds alone.
        Assert.Equal(3, Task(sl));

        // Knight in the desert: only the location tasks still on the desert.
        play.Do("OnClick_CharacterRight", "OnClick_Play", "wait 4.5", "wait 5", "OnClick_ToMainMenu", "wait 1");
        Assert.Equal(0, Task(ml));
        Assert.Equal(6, Task(sl));
        Assert.Equal(7, Task(mc));
        Assert.Equal(9, Task(sc));
        Assert.Equal(7, Task(mb));

        // Jelly bear in the mountains: only the hero tasks.
        play.Do("OnClick_CharacterLeft", "OnClick_LevelLeft", "OnClick_Play", "wait 4.5", "wait 5", "OnClick_ToMainMenu", "wait 1");
        Assert.Equal(1, Task(mc, true));
        Assert.Equal(1, Task(sc, true));
        Assert.Equal(6, Task(sl));
        Assert.Equal(7, Task(mb));
    }
}
