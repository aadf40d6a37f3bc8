/*
 * Builds the StartScreen and Running scenes in code; Host.Start registers both builders with
 * Engine under the names of AllScenes. Each builder first creates the GameObjects it needs through
 * Node, Picture, Label and Window, then hands them to the game's components by field name through
 * Fill, so an object must exist before the Fill call that names it. MoreGamesDataURL is read when
 * StartScreen runs, so Host.Start sets it before the builders are registered. Both builders end
 * with Services, so each scene gets its own sound, ads and scene loader objects.
 */
using System.Linq;
using System.Reflection;
using TaskManagerHelper;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as Unity would load them from their scene files: every object,
/// component and serialized field. Art that only a scene names is a blank named sprite.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The address of the more-games list; Host.Start points it at the more-games server.
    /// </summary>
    public static string MoreGamesDataURL;

    #region StartScreen

    public static void StartScreen()
    {
        // Every UI object of this scene is parented under this canvas.
        var canvas = Node("Canvas", null);
        canvas.AddComponent<Canvas>();
        Picture("Logo", canvas, null).gameObject.AddComponent<LocalizedImage>().key = "title";
        var chooseMe = Node("ChooseMe", canvas);
        // ImageRU and ImageENG receive whole GameObjects, not Image components, so `.gameObject`
        // is taken from each picture.
        Fill(chooseMe.AddComponent<LocalizedImage_Simple>(),
            ("ImageRU", Picture("ChooseMe_RU", chooseMe, Art("choose_me_rus")).gameObject),
            ("ImageENG", Picture("ChooseMe_ENG", chooseMe, Art("choose_me_eng")).gameObject));
        // No click listener is attached here; Host's command lines reach the game by calling
        // public methods of the game's components by name, so this Button is only handed to
        // StartScreenManager as its PlayButton field.
        var playButton = Picture("PlayButton", canvas, Art("btn_play")).gameObject.AddComponent<Button>();
        Label("PlayLabel", canvas, "Run");
        // Starts hidden; TaskManager receives it as its Attention field.
        var attention = Picture("Attention", canvas, Art("attention")).gameObject;
        attention.SetActive(false);

        Label("SoundLabel", canvas, "sound");
        // Sound, Music, LightSensor and ControlButton begin with no sprite and are handed to
        // StartScreenManager as SoundImg, MusicImg, SensorImg and NotSensorImg.
        var sound = Picture("Sound", canvas, null);
        Label("MusicLabel", canvas, "music");
        var music = Picture("Music", canvas, null);
        Label("ControlLabel", canvas, "control");
        Label("LightSensorLabel", canvas, "sensor1");
        var sensor = Picture("LightSensor", canvas, null);
        Label("ControlButtonLabel", canvas, "sensor2");
        var notSensor = Picture("ControlButton", canvas, null);
        var options = Window("OptionsWindow", canvas, "options");

        var setName = Window("SetNameWindow", canvas, "name");
        // The field sits under the inactive SetNameWindow, so Host's "type" command, which uses
        // FindObjectOfType, reports no input field until that window is shown.
        var inputField = Node("NameField", setName).AddComponent<InputField>();

        var hero = Picture("Hero", canvas, null);
        var heroName = Label("HeroName", canvas, null);
        // The hero and location locks are not deactivated here; they start visible until the
        // manager changes them.
        var heroLock = Picture("HeroLock", canvas, Art("lock")).gameObject;
        var location = Picture("Location", canvas, null);
        var locationName = Label("LocationName", canvas, null);
        var locationLock = Picture("LocationLock", canvas, Art("lock")).gameObject;
        var choose = Window("ChooseWindow", canvas, "choose me");

        var achives = Window("AchivesWindow", canvas, "Archiev");
        Label("HeroesOpenedLabel", achives, "achiveAllCharcter");
        var heroesOpened = Label("HeroesOpened", achives, null);
        Label("DayEnemiesAvoidedLabel", achives, "Avoid200DayCharacters");
        var dayEnemiesAvoided = Label("DayEnemiesAvoided", achives, null);
        Label("NightEnemiesAvoidedLabel", achives, "Avoid200NightCharacters");
        var nightEnemiesAvoided = Label("NightEnemiesAvoided", achives, null);

        var tasks = Window("TasksWindow", canvas, "Tasks");
        // Task rows are numbered 1 to 6, so rows[0] is Task1; the index matches the positions in
        // TaskManager's info fields, ButtonAnimators and ScoreForTask below.
        var rows = Enumerable.Range(1, 6).Select(i => TaskRow(tasks, i)).ToArray();
        var getScore = Window("GetScoreWindow", canvas, "GetScore");

        var raiting = Window("RaitingWindow", canvas, "Rating");
        var raitingList = raiting.AddComponent<RaitingList>();
        // Five row labels: one for each of the four computer players and one for the player.
        Fill(raitingList, ("Rows", Enumerable.Range(1, 5).Select(i => Label("Row" + i, raiting, null)).ToArray()));

        // A null title key gives these windows a background but no title label.
        var openForAds = Window("OpenForADSWindow", canvas, null);
        var stopper = Window("PlayStopperWindow", canvas, null);
        var loading = Window("LoadingWindow", canvas, null);
        // The three suffixes cycle with a 0.3 second delay after the text keyed "loading".
        Fill(Label("LoadingText", loading, null).gameObject.AddComponent<AnimationText>(),
            ("additionalSymbols", new[] { "", ".", ".." }), ("delayTime", 0.3f), ("wordLocalizatorKey", "loading"));
        var moreGames = Window("MoreGamesWindow", canvas, "more");

        // RateWindow comes from Engine.Prefab instead of Window, so it gets no background picture
        // and is not deactivated here.
        var rateWindow = Engine.Prefab("RateWindow");
        Label("RateText", rateWindow, "rateText");

        // StartScreenManager and AchiveManager share this root object, which is found by Host's
        // button presses like any other enabled component.
        var manager = Node("StartScreenManager", null);
        Fill(manager.AddComponent<StartScreenManager>(),
            ("OptionsWindow", options), ("RateWindow", rateWindow), ("SetNameWindow", setName),
            ("ChooseLvlCharacterWindow", choose), ("AchivesWindow", achives), ("TasksWindow", tasks),
            ("RaitingWindow", raiting), ("OpenForADSWindow", openForAds), ("LoadingWindow", loading),
            ("PlayStopperWindow", stopper),
            ("CurrentCharacter", hero), ("currentCharacterName", heroName), ("CharacterLock", heroLock),
            ("CurrentLevel", location), ("currentLevelName", locationName), ("LevelLock", locationLock),
            ("ADS_txt", Label("AdsText", openForAds, null)), ("ADS_stopper_txt", Label("StopperText", stopper, null)),
            ("SoundImg", sound), ("MusicImg", music), ("NotSensorImg", notSensor), ("SensorImg", sensor),
            ("InputField", inputField), ("PlayButton", playButton));
        Fill(manager.AddComponent<AchiveManager>(),
            ("OpenAllCharactersCount", heroesOpened), ("AvoidDayEnemyCount", dayEnemiesAvoided), ("AvoidNightEnemyCount", nightEnemiesAvoided));

        // ScoreForTask pairs by index with the rows, so the last two tasks, the
        // character-and-location ones, are worth 20 and the rest 10.
        Fill(Node("TaskManager", null).AddComponent<TaskManager>(),
            ("GetScoreForAchiveTaskWindow", getScore),
            ("GetScoreForAchiveTaskWindow_Score", Label("GetScore", getScore, null)),
            ("GetScoreForAchiveTaskWindow_Description", Label("GetScoreDescription", getScore, null)),
            ("EnableStarSprite", Art("star_on")),
            ("TaskRunMetersLocationInfo", rows[0].info), ("TaskRunMetersCharacterInfo", rows[1].info),
            ("TaskRunSecondsLocationInfo", rows[2].info), ("TaskRunSecondsCharacterInfo", rows[3].info),
            ("TaskRunSecondsCharacterLocationInfo", rows[4].info), ("TaskRunMetersCharacterLocationInfo", rows[5].info),
            ("_TaskValues", TaskTargets()), ("ButtonAnimators", rows.Select(r => r.button).ToArray()),
            ("ScoreForTask", new[] { 10, 10, 10, 10, 20, 20 }), ("DoneColor", new Color(0, 1, 0, 1)),
            ("Attention", attention), ("_RaitingList", raitingList));

        // MoreGamesDataURL is copied at build time; if it is still null here, MoreGames keeps
        // null.
        Fill(Node("MoreGames", null).AddComponent<MoreGames>(),
            ("MoreGamesWindow", moreGames), ("MoreGamesDataURL", MoreGamesDataURL),
            ("MoreGamesNames", Enumerable.Range(1, 3).Select(i => Label("MoreGameName" + i, moreGames, null)).ToArray()),
            ("MoreGamesImages", Enumerable.Range(1, 3).Select(i => Picture("MoreGameImage" + i, moreGames, null)).ToArray()));
        Node("Var", null).AddComponent<Var>();
        Services();
    }

    /// <summary>
    /// Builds row i of the tasks window; for i = 2 that is Task2Count, Task2Description, Task2Star1
    /// to Task2Star3 drawn with star_off, and Task2Claim, whose Animator starts disabled.
    /// </summary>
    private static (TaskInfo info, Animator button) TaskRow(GameObject tasks, int i)
    {
        var info = new TaskInfo
        {
            Count = Label("Task" + i + "Count", tasks, null),
            Description = Label("Task" + i + "Description", tasks, null),
            Stars = Enumerable.Range(1, 3).Select(star => Picture("Task" + i + "Star" + star, tasks, Art("star_off"))).ToArray(),
        };
        var button = Picture("Task" + i + "Claim", tasks, Art("btn_claim")).gameObject.AddComponent<Animator>();
        button.enabled = false;
        return (info, button);
    }

    /// <summary>
    /// Three rising levels per task; the first names the hero and location a new player has.
    /// </summary>
    private static TaskValues TaskTargets()
    {
        // Short names for the hero and location used by the first level of every task.
        var jellyBear = GameController.CharacterTypes.JellyBear;
        var sahara = GameController.LevelTypes.Sahara;
        return new TaskValues
        {
            TaskRunMetersLocation = Levels((jellyBear, sahara), (jellyBear, GameController.LevelTypes.Forest), (jellyBear, GameController.LevelTypes.Castle)),
            TaskRunMetersCharacter = Levels((jellyBear, sahara), (GameController.CharacterTypes.Cat, sahara), (GameController.CharacterTypes.Knight, sahara)),
            TaskRunSecondsLocation = Levels((jellyBear, sahara), (jellyBear, GameController.LevelTypes.GreenHills), (jellyBear, GameController.LevelTypes.Rockies)),
            TaskRunSecondsCharacter = Levels((jellyBear, sahara), (GameController.CharacterTypes.Zombie, sahara), (GameController.CharacterTypes.Dragon, sahara)),
            TaskRunSecondsCharacterLocation = Levels((jellyBear, sahara), (GameController.CharacterTypes.CatThief, GameController.LevelTypes.DenseForest), (GameController.CharacterTypes.Caveman, GameController.LevelTypes.AncientCemetery)),
            TaskRunMetersCharacterLocation = Levels((jellyBear, sahara), (GameController.CharacterTypes.Knight, GameController.LevelTypes.Castle), (GameController.CharacterTypes.Dragon, GameController.LevelTypes.Rockies)),
        };
    }

    /// <summary>
    /// The position of each pair chooses its target from counts: the first pair needs 10, the
    /// second 30, the third 90. A fourth pair would index past counts and throw
    /// IndexOutOfRangeException; fewer pairs give a shorter array.
    /// </summary>
    private static TaskValue[] Levels(params (GameController.CharacterTypes character, GameController.LevelTypes location)[] levels)
    {
        int[] counts = { 10, 30, 90 };
        return levels.Select((level, i) => new TaskValue { Count = counts[i], Character = level.character, Location = level.location }).ToArray();
    }

    #endregion

    #region Running

    public static void Running()
    {
        var canvas = Node("Canvas", null);
        canvas.AddComponent<Canvas>();
        var score = Label("Score", canvas, null);
        var meters = Label("Meters", canvas, null);
        var timer = Label("Timer", canvas, null);
        // The run timer shows zero before the first update.
        timer.text = "00:00";
        var startTimer = Label("StartTimer", canvas, null);
        startTimer.gameObject.AddComponent<Animator>().enabled = false;
        var newRecord = Window("NewRecord", canvas, "newrecord");
        // These two sprites come from Resources.Load, not from Art, so they are null when no such
        // resource exists.
        var switcher = Picture("DayNightSwitcher", canvas, Resources.Load<Sprite>("btn_switch_day"));
        var toMenu = Picture("ToMainMenu", canvas, Resources.Load<Sprite>("ToMenu_Day"));
        var lifeForAds = Window("LifeForADSWindow", canvas, "adsForLife");
        var timerAds = Label("TimerADS", lifeForAds, null);
        Picture("WatchVideo", lifeForAds, Art("btn_watch"));
        var gameOver = Engine.Prefab("GameOver");
        Label("GameOverText", gameOver, "gameover");

        // The hint is filled while active and hidden afterwards; TutorialHelper receives it as
        // TutorialHint.
        var hint = Picture("TutorialHint", canvas, null).gameObject;
        Fill(hint.AddComponent<Animation2D_Simple>(),
            ("unsclaedTime", true), ("FrameImages", new[] { Art("hint_1"), Art("hint_2") }), ("delayTime", 0.5f));
        hint.SetActive(false);
        Fill(Node("TutorialHelper", null).AddComponent<TutorialHelper>(), ("TutorialHint", hint));

        var background = Node("Background", null).AddComponent<SpriteRenderer>();
        var road = Node("Road", null);
        // The road sprite is drawn 20 by 1 and tiled by SpriteTiling.
        road.AddComponent<SpriteRenderer>().size = new Vector2(20, 1);
        road.AddComponent<Animator>().enabled = false;
        road.AddComponent<SpriteTiling>();
        // Found by tag: the hero runs between x = -10 and x = 80.
        Node("Right point", null, new Vector3(80, 0, 0)).tag = "Right point";
        Node("Left point", null, new Vector3(-10, 0, 0)).tag = "Left point";

        var level = Node("LevelContentManager", null).AddComponent<LevelContentManager>();
        Fill(level, ("BG", background), ("Road", road.GetComponent<SpriteRenderer>()));
        // Each CharacterTypes name gets its own field, such as CatCharacter or JellyBearCharacter,
        // so LevelContentManager needs one field per member or Fill throws.
        foreach (var character in System.Enum.GetNames(typeof(GameController.CharacterTypes)))
        {
            Fill(level, (character + "Character", Character(character)));
        }
        // Two general enemies, then a day and a night enemy per location: with seven LevelTypes
        // members that is 2 + 14 = 16 names, such as Sahara_DayEnemy.
        var enemyNames = new[] { "DayEnemy", "NightEnemy" }
            .Concat(System.Enum.GetNames(typeof(GameController.LevelTypes)).SelectMany(l => new[] { l + "_DayEnemy", l + "_NightEnemy" }))
            .ToArray();
        for (int i = 0; i < enemyNames.Length; i++)
        {
            // Enemies are parked 3 units apart at y = -50: the first at (0, -50), the sixteenth at
            // (45, -50).
            Fill(level, (enemyNames[i], Enemy(enemyNames[i], new Vector3(3 * i, -50, 0))));
        }

        var runningManager = Node("RunningManager", null);
        Fill(runningManager.AddComponent<RunningManager>(),
            ("LifeForADSWindow", lifeForAds), ("TimerADS", timerAds), ("GameOverPrefab", gameOver),
            ("ButtonDayNightSwitcher", switcher.gameObject), ("ButtonToMainMenu", toMenu.gameObject),
            ("MetersCount", meters), ("Timer", timer), ("ScoreCount", score), ("NewRecord", newRecord),
            ("StartTimer", startTimer));
        Services();
    }

    /// <summary>
    /// A hero between the two points, with four running frames.
    /// </summary>
    private static GameObject Character(string name)
    {
        // The Character tag, the SpriteRenderer and the collider are added before the animation so
        // that all of them exist when it is filled.
        var character = Node(name, null);
        character.tag = "Character";
        character.AddComponent<SpriteRenderer>();
        character.AddComponent<Collider2D>();
        // useImageComponent is false because the hero draws through its SpriteRenderer, with
        // frames named like Cat_run_1 to Cat_run_4.
        Fill(character.AddComponent<Animation2D_Characters>(),
            ("useImageComponent", false), ("delayTime", 0.2f),
            ("FrameImages", Enumerable.Range(1, 4).Select(i => Art(name + "_run_" + i)).ToArray()));
        return character;
    }

    /// <summary>
    /// An idle enemy parked away from the hero: the mover, the enemy under it and the support
    /// picture shown in the other phase.
    /// </summary>
    private static EnemyCtrl Enemy(string name, Vector3 parking)
    {
        // The mover carries the parking position; the enemy and its shadow sit at its origin as
        // children.
        var mover = Node(name + "Mover", null, parking);
        var enemy = Node(name, mover);
        enemy.AddComponent<SpriteRenderer>().sprite = Art(name);
        enemy.AddComponent<Collider2D>();
        var support = Node(name + "Shadow", mover);
        support.AddComponent<SpriteRenderer>().sprite = Art(name + "_shadow");
        var enemyCtrl = enemy.AddComponent<EnemyCtrl>();
        // isDayEnemy comes from the name: DayEnemy and Sahara_DayEnemy are day enemies, NightEnemy
        // and Sahara_NightEnemy are not, since no LevelTypes name contains "Day".
        Fill(enemyCtrl, ("EnemySupportObj", support), ("isDayEnemy", name.Contains("Day")));
        return enemyCtrl;
    }

    #endregion

    /// <summary>
    /// What both scenes hold: sounds, ads with the music and the toasts, and the scene loader.
    /// </summary>
    private static void Services()
    {
        // The AudioSource is added before SoundManager, whose Awake reads it with GetComponent.
        var sound = Node("SoundManager", null);
        sound.AddComponent<AudioSource>();
        Fill(sound.AddComponent<SoundManager>(),
            ("ClickSound", new AudioClip { name = "click" }), ("LoseSound", new AudioClip { name = "lose" }));
        var ads = Node("ADS", null);
        ads.AddComponent<AudioSource>();
        ads.AddComponent<ADS>();
        ads.AddComponent<ToastMessageScript>();
        // ADS finds this loader with FindObjectOfType when it changes scene.
        Node("SceneLoader", null).AddComponent<LoadSceneAsinc>();
    }

    /// <summary>
    /// A null parent makes a root object; the position is local, so for roots it is also the world
    /// position, and it defaults to zero.
    /// </summary>
    private static GameObject Node(string name, GameObject parent, Vector3 position = default)
    {
        var node = new GameObject(name);
        node.transform.parent = parent?.transform;
        node.transform.localPosition = position;
        return node;
    }

    /// <summary>
    /// An inactive window with its background and, when a key is given, its localized title.
    /// </summary>
    private static GameObject Window(string name, GameObject parent, string titleKey)
    {
        // The background sprite carries the window's own name, and the window is deactivated only
        // after its title is added, so the title starts hidden with it.
        var window = Picture(name, parent, Art(name)).gameObject;
        if (titleKey != null)
        {
            Label(name + "Title", window, titleKey);
        }
        window.SetActive(false);
        return window;
    }

    /// <summary>
    /// Without a key the Text stays plain and is written by the game's code, not localized.
    /// </summary>
    private static Text Label(string name, GameObject parent, string key)
    {
        var text = Node(name, parent).AddComponent<Text>();
        if (key != null)
        {
            text.gameObject.AddComponent<LocalizedText>().key = key;
        }
        return text;
    }

    /// <summary>
    /// A null sprite is allowed and leaves the picture blank.
    /// </summary>
    private static Image Picture(string name, GameObject parent, Sprite sprite)
    {
        var image = Node(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    private static Sprite Art(string name)
    {
        // A 1 by 1 texture named after the art, covered whole by the sprite, with its pivot at the
        // bottom-left corner.
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0, 0));
    }

    /// <summary>
    /// Sets serialized fields by name, as a scene file does.
    /// </summary>
    private static void Fill(Component component, params (string field, object value)[] fields)
    {
        // Entries are set in order, so a repeated field name keeps the last value.
        foreach (var (field, value) in fields)
        {
            // A name that matches no field of the component's type gives null from GetField and a
            // NullReferenceException here, and a value of the wrong type makes SetValue throw;
            // private fields declared only in a base class are not found this way.
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
    }
}
