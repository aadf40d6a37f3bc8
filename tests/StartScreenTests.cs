/*
 * Exercises the start screen through Play sessions: option and side windows, sound, music and
 * control switches, the player name, hero and location switchers, the loading window, lock
 * stoppers and rewarded-ad unlocks. Printed lines take the form Name [sprite] or Name: text. Most
 * tests first check the returned text, then a PlayerPrefs key, and finally a Restart to confirm
 * that the choice persists. Advertisement.TestResult decides whether a shown video counts as
 * finished, and tests that set it to Skipped set it back to Finished before expecting an unlock.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests
{
    /// <summary>
    /// Reads the volume of the AudioSource on the ADS object, so the music checks need exactly that
    /// object to be present in the scene.
    /// </summary>
    private static float Music()
    {
        return Object.FindObjectOfType<ADS>().GetComponent<AudioSource>().volume;
    }

    [Fact]
    public void OptionsWindowOpensAndClosesWithAClick()
    {
        using var play = new Play();
        // Consumes the startup output first, so the next returned text begins with the click
        // sound.
        play.Do();
        string opened = play.Do("OnClick_OpenOptions", "show");
        Assert.StartsWith("sound: click\n", opened);
        Assert.Contains("OptionsWindowTitle: Settings", opened);
        string closed = play.Do("OnClick_CloseOptions", "show");
        Assert.StartsWith("sound: click\n", closed);
        Assert.DoesNotContain("OptionsWindow", closed);
    }

    [Fact]
    public void SoundSwitchMutesClicksAndIsRestored()
    {
        using var play = new Play();
        // Muting prints the OFF sprite, zeroes AudioListener.volume and saves 0. The GetInt
        // default of 1 means the check passes only if the key was actually written.
        Assert.Contains("Sound [btn_sound_OFF_]", play.Do("OnClick_SoundSwitcher", "show"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.SoundSwitcherSaveKey, 1));
        // With sound off, a click prints no click sound.
        Assert.DoesNotContain("sound: click", play.Do("OnClick_OpenOptions"));

        // The restart output and the show output are joined, so the sprite line may come from
        // either.
        Assert.Contains("Sound [btn_sound_OFF_]", play.Restart() + play.Do("show"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("Sound [btn_sound_ON_]", play.Do("OnClick_SoundSwitcher", "show"));
        Assert.Contains("sound: click", play.Do("OnClick_OpenOptions"));
        // Turning sound back on must also persist across a restart.
        Assert.Contains("Sound [btn_sound_ON_]", play.Restart() + play.Do("show"));
    }

    [Fact]
    public void MusicSwitchSetsTheMusicVolumeAndIsRestored()
    {
        using var play = new Play();
        // Music uses its own key and the ADS audio source instead of AudioListener, so clicks stay
        // audible.
        Assert.Contains("Music [btn_music_OFF_]", play.Do("OnClick_MusicSwitcher", "show"));
        Assert.Equal(0, Music());
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.MusicSwitcherSaveKey, 1));

        Assert.Contains("Music [btn_music_OFF_]", play.Restart() + play.Do("show"));
        Assert.Equal(0, Music());
        Assert.Contains("Music [btn_music_ON_]", play.Do("OnClick_MusicSwitcher", "show"));
        // Switching back on restores the volume to 1.
        Assert.Equal(1, Music());
        Assert.Contains("Music [btn_music_ON_]", play.Restart() + play.Do("show"));
    }

    [Fact]
    public void ControlChoiceIsSavedShownSentAndRestored()
    {
        using var play = new Play();
        // Choosing the sensor saves 1 and choosing the button saves 0; each GetInt default is the
        // opposite value, so an unwritten key cannot pass.
        string sensor = play.Do("OnClick_ChangeCtrl_Sensor", "show");
        Assert.Contains("analytics: BUTTON_STARTSCREEN_LIGHT_SENSOR", sensor);
        Assert.Contains("LightSensor [btn_controller_SensorON]\nControlButtonLabel: BUTTON\nControlButton [btn_controller_NotSensorOFF]", sensor);
        Assert.Equal(1, PlayerPrefs.GetInt(GameController.ControlTypesSaveKey, 0));
        Assert.Contains("ControlButton [btn_controller_NotSensorOFF]", play.Restart() + play.Do("show"));

        string button = play.Do("OnClick_ChangeCtrl_NotSensor", "show");
        Assert.Contains("analytics: BUTTON_STARTSCREEN_CONTROL_BUTTON", button);
        Assert.Contains("LightSensor [btn_controller_SensorOFF]\nControlButtonLabel: BUTTON\nControlButton [btn_controller_NotSensorON]", button);
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.ControlTypesSaveKey, 1));
        Assert.Contains("ControlButton [btn_controller_NotSensorON]", play.Restart() + play.Do("show"));
    }

    [Fact]
    public void TypedNameIsKeptAndAnEmptyOneGivesTheDefault()
    {
        using (var play = new Play())
        {
            // The typed text is taken on end-edit, and the set-name click closes the window; the
            // saved name then shows in the greeting after the restart.
            Assert.DoesNotContain("SetNameWindow", play.Do("type Ann", "OnEndEdit_PlayerName", "onClick_SetName", "show"));
            Assert.Equal("Ann", PlayerPrefs.GetString(GameController.PlayerNameSaveKey, null));
            Assert.Contains("Hello Ann!", play.Restart());
        }
        using (var play = new Play("ru-RU"))
        {
            // An empty name is saved as an empty string, and after the restart the in-memory name
            // falls back to the Russian default.
            play.Do("type ", "OnEndEdit_PlayerName", "onClick_SetName");
            Assert.Equal("", PlayerPrefs.GetString(GameController.PlayerNameSaveKey, null));
            play.Restart();
            Assert.Equal("Игрок", GameController.PlayerName);
        }
    }

    [Fact]
    public void HeroSwitcherWrapsAtBothEnds()
    {
        using var play = new Play();
        // From the jelly bear, two right clicks reach the zombie and a third reaches the cat, both
        // locked.
        play.Do("OnClick_CharacterRight");
        string zombie = play.Do("OnClick_CharacterRight", "show");
        Assert.Contains("analytics: CONTENT_ZOMBIE_0", zombie);
        Assert.Contains("Hero [Character_Zombie]\nHeroName: Zombie\nHeroLock [lock]", zombie);
        string cat = play.Do("OnClick_CharacterRight", "show");
        Assert.Contains("analytics: CONTENT_CAT_0", cat);
        Assert.Contains("Hero [Character_Cat]\nHeroName: Kote\nHeroLock [lock]", cat);
        // Browsing onto locked heroes does not save the choice, so the index stays 0; the default
        // of -1 makes a missing key fail.
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.CharacterSaveKey, -1));
        Assert.Contains("Hero [Character_Zombie]", play.Do("OnClick_CharacterLeft", "show"));
        play.Do("OnClick_CharacterLeft");
        string bear = play.Do("OnClick_CharacterLeft", "show");
        Assert.Contains("analytics: CONTENT_BEAR_0", bear);
        // Location directly after HeroName shows that the bear has no lock line.
        Assert.Contains("Hero [Character_JellyBear]\nHeroName: Jelly bear\nLocation", bear);
    }

    [Fact]
    public void LocationSwitcherWrapsAtBothEnds()
    {
        using var play = new Play();
        // From the desert start, right goes to the locked ancient cemetery and left from the
        // desert goes to the locked rockies.
        string first = play.Do("OnClick_LevelRight", "show");
        Assert.Contains("analytics: CONTENT_ANCIENT_SYMMETRY_0", first);
        Assert.Contains("Location [LvlUI_ancient_cemetery]\nLocationName: Ancient cemetery\nLocationLock [lock]", first);
        // Browsing onto a locked location leaves the saved level at 0.
        Assert.Equal(0, PlayerPrefs.GetInt(GameController.LevelSaveKey, -1));
        string sahara = play.Do("OnClick_LevelLeft", "show");
        Assert.Contains("analytics: CONTENT_SAHARA_0", sahara);
        string rockies = play.Do("OnClick_LevelLeft", "show");
        Assert.Contains("analytics: CONTENT_ROCKIES_0", rockies);
        Assert.Contains("Location [LvlUI_rockies]\nLocationName: Rocky mountains\nLocationLock [lock]", rockies);
    }

    [Fact]
    public void PlayShowsTheLoadingWindowAndLoadsTheRun()
    {
        using var play = new Play();
        play.Do();
        string printed = play.Do("OnClick_Play", "show");
        Assert.Contains("analytics: BUTTON_STARTSCREEN_START", printed);
        // The label starts at three dots and gains one after a wait of about 0.3 s, as the
        // language test also shows.
        Assert.Contains("LoadingText: Loading...\n", printed);
        Assert.Contains("LoadingText: Loading....\n", play.Do("wait 0.35", "show"));
        // After about 0.55 s in total, the run scene has replaced the start screen.
        play.Do("wait 0.2");
        Assert.NotNull(Object.FindObjectOfType<RunningManager>());
        Assert.Null(Object.FindObjectOfType<StartScreenManager>());
    }

    [Fact]
    public void LockedChoiceStopsThePlayAndNamesWhatIsLocked()
    {
        using var play = new Play();
        play.Do();
        // A locked hero opens the stopper instead of loading the run; the text names what is
        // locked.
        string hero = play.Do("OnClick_CharacterRight", "OnClick_Play", "show");
        Assert.Contains("StopperText: Character KNIGHT is locked. Watch a short ad to unlock this hero?", hero);
        // With both the hero and the location locked, one message names both.
        string both = play.Do("OnClick_ClosePlayStopperWindow", "OnClick_LevelLeft", "OnClick_Play", "show");
        Assert.Contains("StopperText: Character KNIGHT and map ROCKY MOUNTAINS is locked. Watch a short ad to open them?", both);
        // Back to the open location: the hero alone still stops the run.
        Assert.Contains("StopperText: Character KNIGHT is locked.", play.Do("OnClick_LevelRight", "OnClick_Play", "show"));
        // Back on the open hero with the locked location, only the map is named.
        string location = play.Do("OnClick_LevelLeft", "OnClick_CharacterLeft", "OnClick_Play", "show");
        Assert.Contains("StopperText: Map ROCKY MOUNTAINS is locked. Watch a short ad to unlock this location?", location);
        // None of the stopped attempts sent the start event.
        Assert.DoesNotContain("START", hero + both + location);
        // Closing the stopper and returning to the open location leaves nothing locked, so the
        // next Play starts the run.
        Assert.DoesNotContain("PlayStopperWindow", play.Do("OnClick_ClosePlayStopperWindow", "OnClick_LevelRight", "show"));
        Assert.Contains("analytics: BUTTON_STARTSCREEN_START", play.Do("OnClick_Play", "wait 0.5"));
        Assert.NotNull(Object.FindObjectOfType<RunningManager>());
    }

    [Fact]
    public void AdWindowAsksAndOnlyTheFinishedVideoUnlocks()
    {
        using var play = new Play();
        // CharacterLeft from the bear selects a locked hero; the argument true asks about the hero
        // and false about the location. Opening the window alone shows no video.
        string asked = play.Do("OnClick_CharacterLeft", "OnClick_OpenADSWindow true", "show");
        Assert.Contains("AdsText: Watch a short ad to unlock this hero?", asked);
        Assert.DoesNotContain("ad: ", asked);
        Assert.Contains("ad: rewardedVideo", play.Do("OnClick_ShowADS"));
        string rewarded = play.Do("wait 0.1", "show");
        Assert.DoesNotContain("OpenForADSWindow", rewarded);
        Assert.DoesNotContain("HeroLock", rewarded);
        // Unlocking a hero raises the opened-heroes count from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1));

        // Closing the ad window without watching shows no video and keeps the lock.
        string closed = play.Do("OnClick_LevelLeft", "OnClick_OpenADSWindow false", "OnClick_CloseADSWindow", "show");
        Assert.DoesNotContain("ad: ", closed);
        Assert.DoesNotContain("OpenForADSWindow", closed);
        Assert.Contains("LocationLock", closed);
        Advertisement.TestResult = ShowResult.Skipped;
        Assert.Contains("AdsText: Watch a short ad to unlock this location?", play.Do("OnClick_OpenADSWindow false", "show"));
        // After a skipped video, the level is left and re-entered so that its lock line is
        // redrawn; the lock is still there.
        Assert.Contains("LocationLock", play.Do("OnClick_ShowADS", "wait 0.1", "OnClick_LevelRight", "OnClick_LevelLeft", "show"));
        Advertisement.TestResult = ShowResult.Finished;
        Assert.DoesNotContain("LocationLock", play.Do("OnClick_OpenADSWindow false", "OnClick_ShowADS", "wait 0.1", "show"));
        // A location unlock does not change the heroes count.
        Assert.Equal(2, PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1));
        Assert.Contains("analytics: BUTTON_STARTSCREEN_START", play.Do("OnClick_Play"));
    }

    [Fact]
    public void StopperVideoUnlocksWhatIsLocked()
    {
        using var play = new Play();
        // One finished video from the stopper unlocks both the hero and the location and clears
        // the flag that marks a combined unlock.
        string both = play.Do("OnClick_CharacterRight", "OnClick_LevelLeft", "OnClick_Play", "OnClick_ShowADSforPlay", "wait 0.1", "show");
        Assert.Contains("ad: rewardedVideo", both);
        Assert.DoesNotContain("PlayStopperWindow", both);
        Assert.DoesNotContain("Lock [lock]", both);
        Assert.False(StartScreenManager.OpenCharacterAndLevelForADS);
        Assert.Equal(2, PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1));

        // A locked location alone leaves the heroes count at 2.
        string location = play.Do("OnClick_LevelLeft", "OnClick_Play", "OnClick_ShowADSforPlay", "wait 0.1", "show");
        Assert.DoesNotContain("LocationLock", location);
        Assert.Equal(2, PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1));
        // The next locked hero unlocked the same way raises the count to 3.
        string hero = play.Do("OnClick_CharacterRight", "OnClick_Play", "OnClick_ShowADSforPlay", "wait 0.1", "show");
        Assert.DoesNotContain("HeroLock", hero);
        Assert.Equal(3, PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1));

        play.Restart();
        // Both unlocks are stored as 1 under IsLockSaveKey plus the type name and survive the
        // restart.
        Assert.Equal(1, PlayerPrefs.GetInt(StartScreenManager.IsLockSaveKey + GameController.CharacterTypes.Knight, 0));
        Assert.Equal(1, PlayerPrefs.GetInt(StartScreenManager.IsLockSaveKey + GameController.LevelTypes.GreenHills, 0));
    }

    [Fact]
    public void SideWindowsCloseEachOther()
    {
        using var play = new Play();
        // The set-name click closes the name window first; after that, opening each side window
        // closes the one before it.
        Assert.Contains("ChooseWindowTitle", play.Do("onClick_SetName", "OnClick_OpenChooseLvlCharacterWindow", "show"));
        string tasks = play.Do("OnClick_OpenTasksWindow", "show");
        Assert.Contains("TasksWindowTitle", tasks);
        Assert.DoesNotContain("ChooseWindow", tasks);
        // Written just before the window opens, so the window shows the value without a restart.
        PlayerPrefs.SetInt(AchiveManager.AvoidDayEnemyCountSaveKey, 7);
        string achives = play.Do("OnClick_OpenAchivesWindow", "show");
        Assert.Contains("AchivesWindowTitle", achives);
        Assert.Contains("HeroesOpened: 1\nDayEnemiesAvoidedLabel: Avoid 200 day enemies\nDayEnemiesAvoided: 7", achives);
        Assert.DoesNotContain("TasksWindow", achives);
        string raiting = play.Do("OnClick_OpenRaitingWindow", "show");
        // On a fresh save the player is ranked fifth with 0 points.
        Assert.Contains("Row5: Player: 0", raiting);
        Assert.DoesNotContain("AchivesWindow", raiting);
        Assert.DoesNotContain("RaitingWindow", play.Do("OnClick_CloseRaitingWindow", "show"));
        play.Do("OnClick_OpenTasksWindow", "OnClick_CloseTasksWindow", "OnClick_OpenChooseLvlCharacterWindow", "OnClick_CloseChooseLvlCharacterWindow");
        // No line containing "Window" means every window has been closed.
        Assert.DoesNotContain("Window", play.Do("OnClick_OpenAchivesWindow", "OnClick_CloseAchivesWindow", "show"));
    }

    [Fact]
    public void RateMoreGamesAndBack()
    {
        using var play = new Play();
        string rate = play.Do("OnClickRate", "OnClickRate", "show");
        // Each rate click adds another RateText clone, so two clicks give two.
        Assert.Equal(2, rate.Split("RateText(Clone): ").Length - 1);
        // The last Text found must sit two levels below the object named Canvas.
        Assert.Equal("Canvas", Object.FindObjectsOfType<Text>().Last().transform.parent.parent.gameObject.name);
        string more = play.Do("OnClick_MoreGames");
        // More games opens the developer page before sending its event.
        Assert.Contains("open url: https://play.google.com/store/apps/dev?id=1234567890123456789\nanalytics: BUTTON_STARTSCREEN_MORE_GAMES", more);
        Assert.False(Engine.QuitRequested);
        play.Do("key Escape");
        // Escape on the start screen requests quitting.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LabelsFollowTheLanguage()
    {
        // Each culture is paired with its logo, choose-me sprite, play label and loading text.
        foreach (var (culture, logo, chooseMe, play, loading) in new[]
        {
            ("en-US", "Logo [logo_eng]", "ChooseMe_ENG [choose_me_eng]", "PlayLabel: Run", "Loading..."),
            ("ru-RU", "Logo [logo_rus]", "ChooseMe_RU [choose_me_rus]", "PlayLabel: Пробежать", "Загрузка..."),
        })
        {
            using var game = new Play(culture);
            string shown = game.Do("show");
            Assert.Contains(logo + "\n" + chooseMe + "\n", shown);
            Assert.Contains(play, shown);
            // The private LoadingWindow field is read by reflection and shown directly, so the
            // loading animation runs without starting a run.
            var window = typeof(StartScreenManager).GetField("LoadingWindow", BindingFlags.Instance | BindingFlags.NonPublic);
            ((GameObject)window.GetValue(Object.FindObjectOfType<StartScreenManager>())).SetActive(true);
            // An empty command followed by show prints the starting label; each 0.3 s wait then
            // adds one dot.
            Assert.Contains("LoadingText: " + loading + "\n", game.Do("", "show"));
            Assert.Contains("LoadingText: " + loading + ".\n", game.Do("wait 0.3", "show"));
            Assert.Contains("LoadingText: " + loading + "..\n", game.Do("wait 0.3", "show"));
        }
    }
}
