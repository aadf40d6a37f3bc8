/*
 * Drives the start menu. On Start it marks the default character and level as unlocked, restores
 * the sound, music, control and name settings from PlayerPrefs, and re-selects the saved character
 * and level. Button handlers toggle windows and settings, save each setting change to PlayerPrefs
 * and mirror it into static GameController fields, and most of them add one to ADS.countADS and
 * play a click. The character and level pickers step through the enum values with wraparound and
 * recompute canPlay from per-item unlock flags. OnClick_Play then either loads the Running scene
 * through an interstitial or explains what is locked, and rewarded videos unlock items through
 * OpenForADS_CallBack, steered by two static flags set before the video starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScreenManager : MonoBehaviour
{
    [SerializeField] GameObject OptionsWindow;
    [SerializeField] GameObject RateWindow;
    [SerializeField] GameObject SetNameWindow;
    [SerializeField] GameObject ChooseLvlCharacterWindow;
    [SerializeField] GameObject AchivesWindow;
    [SerializeField] GameObject TasksWindow;
    [SerializeField] GameObject RaitingWindow;
    [SerializeField] GameObject OpenForADSWindow;
    [SerializeField] GameObject LoadingWindow;
    [SerializeField] GameObject PlayStopperWindow;

    /// <summary>
    /// Found once in Start. Every handler plays its click through it, so it must be assigned before
    /// the Load calls in Start, which reach ChooseCharacter, ChooseLevel and the control handlers.
    /// </summary>
    SoundManager _SoundManager;

    //выбор персонажа или уровня для открытия за ADS
    #region
    public static readonly string IsLockSaveKey = "IsLockSaveKey";
    /// <summary>
    /// Static, so the value set by a button handler is still there when OpenForADS_CallBack runs.
    /// True means a single-item reward unlocks the current character, and false means the current
    /// level. It is not consulted while OpenCharacterAndLevelForADS is true.
    /// </summary>
    public static  bool OpenCharacterForADS = true;
    /// <summary>
    /// Index into CharacterTypes moved by the left and right arrows. LoadCharacterCurrent sets it
    /// to the saved character, and the wraparound keeps arrow steps within 0 to
    /// characterSwitcher_I_Max - 1.
    /// </summary>
    int characterSwitcher_I;
    [Space(7)]
    [SerializeField] Image CurrentCharacter;
    [SerializeField] Text currentCharacterName;
    /// <summary>
    /// Overlay shown while the selected character's unlock flag reads 0.
    /// </summary>
    [SerializeField] GameObject CharacterLock;
    int levelSwitcher_I;
    [SerializeField] Image CurrentLevel;
    [SerializeField] Text currentLevelName;
    /// <summary>
    /// Overlay shown while the selected level's unlock flag reads 0.
    /// </summary>
    [SerializeField] GameObject LevelLock;
    /// <summary>
    /// Set only by OnClick_ShowADSforPlay when both the current character and level are locked.
    /// OpenForADS_CallBack checks it before OpenCharacterForADS and clears it after unlocking both.
    /// </summary>
    public static bool OpenCharacterAndLevelForADS = false;
    [Space(5)]
    [SerializeField] Text ADS_txt;
    /// <summary>
    /// Message in the play stopper window, assembled in OnClick_Play from the current lock flags.
    /// </summary>
    [SerializeField] Text ADS_stopper_txt;
    #endregion

    [Space(7)]
    [SerializeField] Image SoundImg;
    [SerializeField] Image MusicImg;
    [Space(3)]
    [SerializeField] Image NotSensorImg;
    [SerializeField] Image SensorImg;
    [Space(3)]
    [SerializeField] InputField InputField;
    [SerializeField] Button PlayButton;

    /// <summary>
    /// Number of names in the enum. The pickers treat indices 0 to this count minus 1 as valid,
    /// which lines up with the enum only when its values run from 0 without gaps.
    /// </summary>
    int characterSwitcher_I_Max = System.Enum.GetNames(typeof(GameController.CharacterTypes)).Length;
    int levelSwitcher_I_Max = System.Enum.GetNames(typeof(GameController.LevelTypes)).Length;

    /// <summary>
    /// Gate for OnClick_Play, recomputed by ChooseCharacter and ChooseLevel. It starts true, and
    /// the last selection call in Start settles its value for the session.
    /// </summary>
    bool canPlay = true;

    private void Start()
    {
        // Order matters here. The sound manager must be found before any Load call plays a click,
        // and IsFirstSessionSettings must write the default unlock flags before
        // LoadCharacterCurrent and LoadLevelCurrent read them.
        _SoundManager = FindObjectOfType<SoundManager>();

        IsFirstSessionSettings();

        // LoadSettings goes through the control button handlers, and the two Load*Current calls go
        // through ChooseCharacter and ChooseLevel. Opening the screen therefore also sends
        // analytics events, plays clicks and adds to ADS.countADS.
        LoadSettings();
        LoadPlayerName();
        LoadCharacterCurrent();
        LoadLevelCurrent();
    }
    private void LateUpdate()
    {
        // Unity reports the Android back button as Escape as well, so back quits the app from this
        // screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    void IsFirstSessionSettings()
    {
        // A missing key reads as 0, so only the first launch shows the name window. The flag is
        // written at once, so later launches hide the window.
        if (PlayerPrefs.GetInt(GameController.IsFirstEnterSaveKey, 0) == 0) //первый заход
        {
            PlayerPrefs.SetInt(GameController.IsFirstEnterSaveKey, 1);
            SetNameWindow.SetActive(true);
        }
        else
        {
            SetNameWindow.SetActive(false);
        }

        // Runs on every start. Concatenating the prefix with an enum value appends the member
        // name, so these keys mark Sahara and JellyBear as unlocked (1), and those defaults never
        // need an ad.
        PlayerPrefs.SetInt(IsLockSaveKey + GameController.LevelTypes.Sahara, 1);
        PlayerPrefs.SetInt(IsLockSaveKey + GameController.CharacterTypes.JellyBear, 1);
    }
    void LoadSettings() //контроллер
    {

        LoadMusicAndSoundSettings();

        // The stored int is cast straight to ControlTypes. OnClick_ChangeCtrl_NotSensor writes 0
        // and OnClick_ChangeCtrl_Sensor writes 1, and a missing key falls back to 0, the NotSensor
        // branch.
        GameController.controlType = (GameController.ControlTypes)PlayerPrefs.GetInt(GameController.ControlTypesSaveKey, 0);
        if(GameController.controlType == GameController.ControlTypes.NotSensor) 
        { 
            // Calling the click handler both applies the mode and sets the paired button sprites,
            // at the cost of a click sound, an analytics event and a countADS increment.
            OnClick_ChangeCtrl_NotSensor();
        }
        else
        {
            OnClick_ChangeCtrl_Sensor();
        }
    }
    void LoadMusicAndSoundSettings()
    {
        // A missing flag means on. AudioListener.volume is Unity's global volume, so this flag
        // scales every audio source, not only effects.
        if (PlayerPrefs.GetInt(GameController.SoundSwitcherSaveKey, 1) == 1)
        {
            AudioListener.volume = 1;
            SoundImg.sprite = Resources.Load<Sprite>("btn_sound_ON_");
        }
        else
        {
            AudioListener.volume = 0;
            SoundImg.sprite = Resources.Load<Sprite>("btn_sound_OFF_");
        }

        // Music volume lives on the AudioSource attached to the ADS object. The flag is written
        // back so that a missing key becomes an explicit 1 or 0.
        if (PlayerPrefs.GetInt(GameController.MusicSwitcherSaveKey, 1) == 1)
        {
            MusicImg.sprite = Resources.Load<Sprite>("btn_music_ON_");

            PlayerPrefs.SetInt(GameController.MusicSwitcherSaveKey, 1);

            // FindObjectOfType returns null when no ADS object is in the scene, so this line needs
            // one present to reach its AudioSource.
            FindObjectOfType<ADS>().GetComponent<AudioSource>().volume = 1;
        }
        else
        {
            MusicImg.sprite = Resources.Load<Sprite>("btn_music_OFF_");

            PlayerPrefs.SetInt(GameController.MusicSwitcherSaveKey, 0);

            FindObjectOfType<ADS>().GetComponent<AudioSource>().volume = 0;
        }
    }
    void LoadPlayerName()
    {
        // An empty stored string counts as no name. That also covers a player who cleared the
        // input field: the localized "player" text is used and saved, and the greeting log is
        // skipped.
        var playerName = PlayerPrefs.GetString(GameController.PlayerNameSaveKey, string.Empty);
        if (playerName == string.Empty)
        {
            playerName = Localizator.GetTextValue("player");
            GameController.PlayerName = playerName;
            PlayerPrefs.SetString(GameController.PlayerNameSaveKey, GameController.PlayerName);
            return;
        }

        GameController.PlayerName = playerName;
        Debug.Log("Hello " + playerName + "!");
    }
    void LoadCharacterCurrent()
    {
        // The default is JellyBear, which IsFirstSessionSettings has already unlocked.
        // ChooseCharacter checks no range, so a saved value that matches no case leaves the
        // displayed character as it was, while the index still takes that value.
        int character = PlayerPrefs.GetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.JellyBear);
        ChooseCharacter(character);
        characterSwitcher_I = character;
    }
    void LoadLevelCurrent()
    {
        // The default is Sahara, unlocked earlier in Start. This runs after LoadCharacterCurrent,
        // so the canPlay it leaves reflects both saved selections.
        int level = PlayerPrefs.GetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.Sahara);
        ChooseLevel(level);
        levelSwitcher_I = level;
    }
    /// <summary>
    /// Each window toggle only flips the panel's active state, counts toward ADS.countADS and plays
    /// a click. The panels are not mutually exclusive, except for the three opened below, which
    /// close their siblings.
    /// </summary>
    public void OnClick_OpenOptions()
    {
        OptionsWindow.SetActive(true);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_CloseOptions()
    {
        OptionsWindow.SetActive(false);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    public void OnClick_OpenChooseLvlCharacterWindow()
    {
        ChooseLvlCharacterWindow.SetActive(true);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_CloseChooseLvlCharacterWindow()
    {
        ChooseLvlCharacterWindow.SetActive(false);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    /// <summary>
    /// Opening achievements closes the other three panels through their own close handlers, and
    /// each of those adds one to ADS.countADS and plays a click. One tap therefore adds 4 to the
    /// counter and plays 4 clicks.
    /// </summary>
    public void OnClick_OpenAchivesWindow()
    {
        AchivesWindow.SetActive(true);
        OnClick_CloseChooseLvlCharacterWindow();
        OnClick_CloseTasksWindow();
        OnClick_CloseRaitingWindow();
        // GetComponent looks only on this GameObject, so AchiveManager must be attached to the
        // same object as this manager.
        gameObject.GetComponent<AchiveManager>().UpdateCounters();
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_CloseAchivesWindow()
    {
        AchivesWindow.SetActive(false);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    /// <summary>
    /// Same pattern as achievements: three close handlers plus this handler give 4 increments and 4
    /// clicks per tap.
    /// </summary>
    public void OnClick_OpenTasksWindow()
    {
        TasksWindow.SetActive(true);
        OnClick_CloseChooseLvlCharacterWindow();
        OnClick_CloseAchivesWindow();
        OnClick_CloseRaitingWindow();
        ADS.countADS += 1;

        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_CloseTasksWindow()
    {
        TasksWindow.SetActive(false);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    /// <summary>
    /// Same pattern again, closing the picker, tasks and achievements panels, for 4 increments per
    /// tap.
    /// </summary>
    public void OnClick_OpenRaitingWindow()
    {
        RaitingWindow.SetActive(true);
        OnClick_CloseChooseLvlCharacterWindow();
        OnClick_CloseTasksWindow();
        OnClick_CloseAchivesWindow();
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_CloseRaitingWindow()
    {
        RaitingWindow.SetActive(false);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    public void OnClick_SoundSwitcher()
    {
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);

        // The saved flag, not the current listener volume, decides which way to toggle, so the
        // button follows PlayerPrefs. The click is played before the volume changes.
        if (PlayerPrefs.GetInt(GameController.SoundSwitcherSaveKey, 1) == 1) //включен
        {
            AudioListener.volume = 0;

            SoundImg.sprite = Resources.Load<Sprite>("btn_sound_OFF_");

            PlayerPrefs.SetInt(GameController.SoundSwitcherSaveKey, 0);
        }
        else //выключен
        {
            AudioListener.volume = 1;
            SoundImg.sprite = Resources.Load<Sprite>("btn_sound_ON_");
            PlayerPrefs.SetInt(GameController.SoundSwitcherSaveKey, 1);
        }
        ADS.countADS += 1;
    }

    /// <summary>
    /// Turning music back on sets the global listener volume from the saved sound flag, so switched
    /// off sounds stay off.
    /// </summary>
    public void OnClick_MusicSwitcher()
    {
        // Turning music off only silences the ADS AudioSource and leaves the global listener
        // alone, so sound effects keep playing.
        if (PlayerPrefs.GetInt(GameController.MusicSwitcherSaveKey, 1) == 1) //включен
        {
            MusicImg.sprite = Resources.Load<Sprite>("btn_music_OFF_");

            PlayerPrefs.SetInt(GameController.MusicSwitcherSaveKey, 0);
            FindObjectOfType<ADS>().GetComponent<AudioSource>().volume = 0;
        }
        else //выключен
        {
            MusicImg.sprite = Resources.Load<Sprite>("btn_music_ON_");

            PlayerPrefs.SetInt(GameController.MusicSwitcherSaveKey, 1);
            FindObjectOfType<ADS>().gameObject.GetComponent<AudioSource>().volume = 1;
            AudioListener.volume = PlayerPrefs.GetInt(GameController.SoundSwitcherSaveKey, 1);
        }
        ADS.countADS += 1;

        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_ChangeCtrl_Sensor()
    {
        GameController.controlType = GameController.ControlTypes.Sensor;
        // Stores 1, which LoadSettings restores as Sensor. Both sprites are set together so one
        // button shows ON and the other shows OFF.
        PlayerPrefs.SetInt(GameController.ControlTypesSaveKey, 1);

        NotSensorImg.sprite = Resources.Load<Sprite>("btn_controller_NotSensorOFF");
        SensorImg.sprite = Resources.Load<Sprite>("btn_controller_SensorON");
        ADS.countADS += 1;
        AnalHelper.SendButtonEvent(nameof(AnalHelper.Screens.STARTSCREEN), nameof(AnalHelper.ControlButton.LIGHT_SENSOR));
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_ChangeCtrl_NotSensor()
    {
        GameController.controlType = GameController.ControlTypes.NotSensor;
        // Stores 0, the same value a missing key yields, so NotSensor is also the mode on a fresh
        // install.
        PlayerPrefs.SetInt(GameController.ControlTypesSaveKey, 0);

        NotSensorImg.sprite = Resources.Load<Sprite>("btn_controller_NotSensorON");
        SensorImg.sprite = Resources.Load<Sprite>("btn_controller_SensorOFF");
        ADS.countADS += 1;
        AnalHelper.SendButtonEvent(nameof(AnalHelper.Screens.STARTSCREEN), nameof(AnalHelper.ControlButton.CONTROL_BUTTON));
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    public void OnClickRate()
    {
        var canvas = FindObjectOfType<Canvas>().gameObject;
        // Each tap instantiates a new copy of the RateWindow prefab under a Canvas found in the
        // scene, rather than activating an existing object.
        Instantiate(RateWindow, canvas.transform);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void onClick_SetName()
    {
        // Only hides the window. The name itself is saved by OnEndEdit_PlayerName when editing in
        // the input field ends.
        SetNameWindow.SetActive(false);
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnEndEdit_PlayerName()
    {
        // Saves whatever the field holds, including an empty string, which LoadPlayerName replaces
        // with the localized default on the next start.
        GameController.PlayerName = InputField.text;
        PlayerPrefs.SetString(GameController.PlayerNameSaveKey, GameController.PlayerName);
    }
    public void OnClick_MoreGames()
    {
        // Opens an external page through Application.OpenURL, then counts and logs the button like
        // the others.
        Application.OpenURL("https://play.google.com/store/apps/dev?id=1234567890123456789");
        ADS.countADS += 1;
        AnalHelper.SendButtonEvent(nameof(AnalHelper.Screens.STARTSCREEN), AnalHelper.StandartButton.MORE_GAMES);
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    #region OPENPLAY

    #region PLAY
    public void OnClick_Play()
    {
        // A false canPlay means at least one of the current character and level is locked. The
        // stopper text is chosen from the saved flags in this order: both locked, then level only,
        // then character only. If none of these matches, the previous text is kept.
        if (canPlay == false)
        {
            PlayStopperWindow.SetActive(true);

            if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) == 0
                && PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) == 0)
            {
                // Built from localized pieces. The character and level names are looked up by enum
                // member name and upper-cased, so the localization table needs a key for each
                // member name.
                ADS_stopper_txt.text = Localizator.GetTextValue("Char_") + " "
+ Localizator.GetTextValue(GameController.characterType.ToString()).ToUpper() + " " + Localizator.GetTextValue("and") + " "
    + Localizator.GetTextValue("loca").ToLower() + " "
+ Localizator.GetTextValue(GameController.levelType.ToString()).ToUpper() + " "
+ Localizator.GetTextValue("isLocked_mult") + ". "
+ Localizator.GetTextValue("ADSopenAll");
            }
            else if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) == 0)
            {
                ADS_stopper_txt.text = Localizator.GetTextValue("loca") + " "
+ Localizator.GetTextValue(GameController.levelType.ToString()).ToUpper() + " "
+ Localizator.GetTextValue("isLocked_") + ". "
+ Localizator.GetTextValue("ADSopenLVL");
            }
            else if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) == 0)
            {
                ADS_stopper_txt.text = Localizator.GetTextValue("Char_") + " "
   + Localizator.GetTextValue(GameController.characterType.ToString()).ToUpper() + " "
   + Localizator.GetTextValue("isLocked_char") + ". "
   + Localizator.GetTextValue("ADSopenCHAR");
            }

            return;
        }

        // The loading window is shown first. The ADS object then plays an interstitial and loads
        // the scene whose name nameof yields, here "Running".
        LoadingWindow.SetActive(true);
        FindObjectOfType<ADS>().ShowInterstitialAndLoadScene(nameof(AllScenes.Running));

        ADS.countADS += 1;
        AnalHelper.SendButtonEvent(nameof(AnalHelper.Screens.STARTSCREEN), AnalHelper.StandartButton.START);
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_ClosePlayStopperWindow()
    {
        PlayStopperWindow.SetActive(false);
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_ShowADSforPlay()
    {
        // These branches steer OpenForADS_CallBack. Both locked sets the combined flag, level only
        // sets OpenCharacterForADS to false, and character only sets it to true. When neither is
        // locked, no video is requested and the stopper window simply closes.
        if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) == 0 && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) == 0) //оба закрыты
        {
            OpenCharacterAndLevelForADS = true;
            FindObjectOfType<ADS>().ShowVideoAds();
        }
        else if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) == 0) //закрыт только уровень
        {
            OpenCharacterForADS = false;
            FindObjectOfType<ADS>().ShowVideoAds();
        }
        else if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) == 0) //закрыт только персонаж
        {
            OpenCharacterForADS = true;
            FindObjectOfType<ADS>().ShowVideoAds();
        }

        OnClick_ClosePlayStopperWindow();
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);

    }

    #endregion

    #region CHARACTERS
    public void OnClick_CharacterRight()
    {
        // Worked example with an enum of seven names: stepping right from 6 gives 7, which is not
        // below 7, so the index wraps to 0.
        characterSwitcher_I += 1;

        if (characterSwitcher_I >= characterSwitcher_I_Max)
        {
            characterSwitcher_I = 0;
        }

        ChooseCharacter(characterSwitcher_I);
    }
    public void OnClick_CharacterLeft()
    {
        // Stepping left from 0 gives -1, which wraps to the last index, characterSwitcher_I_Max -
        // 1.
        characterSwitcher_I -= 1;

        if (characterSwitcher_I < 0)
        {
            characterSwitcher_I = characterSwitcher_I_Max - 1;
        }

        ChooseCharacter(characterSwitcher_I);
    }
    /// <summary>
    /// Sets the reward target before the window's video starts, because OpenForADS_CallBack reads
    /// OpenCharacterForADS when the reward is granted.
    /// </summary>
    public void OnClick_OpenADSWindow(bool value)
    {
        OpenCharacterForADS = value;

        if (OpenCharacterForADS == true)
        {
            ADS_txt.text = Localizator.GetTextValue("ADSopenCHAR");
        }
        else
        {
            ADS_txt.text = Localizator.GetTextValue("ADSopenLVL");
        }

        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
        OpenForADSWindow.SetActive(true);
    }
    public void OnClick_CloseADSWindow()
    {
        OpenForADSWindow.SetActive(false);
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    public void OnClick_ShowADS()
    {
        // The reward target is whatever OnClick_OpenADSWindow stored in OpenCharacterForADS before
        // this window opened. The window is closed before the video is requested.
        OnClick_CloseADSWindow();
        FindObjectOfType<ADS>().ShowVideoAds();
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }

    /// <summary>
    /// Unlocks an item by writing 1 under the prefix plus the currently selected enum name, then
    /// re-runs ChooseCharacter or ChooseLevel on the same value so the lock overlay hides and
    /// canPlay is recomputed. In the combined branch the character is unlocked first, and canPlay
    /// becomes true only after the level flag is written and ChooseLevel runs.
    /// </summary>
    public void OpenForADS_CallBack() //открыть за рекламу
    {
        if (OpenCharacterAndLevelForADS == true)
        {
            PlayerPrefs.SetInt(IsLockSaveKey + GameController.characterType, 1);
            ChooseCharacter((int)GameController.characterType);

            // The count reads as 1 when the key is missing, so the first character unlocked by
            // video stores 2. Only the character branches raise it; the level-only branch does
            // not.
            int OpenAllCharactersCount = PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1);
            OpenAllCharactersCount += 1;
            PlayerPrefs.SetInt(AchiveManager.OpenAllCharactersCountSaveKey, OpenAllCharactersCount);
            gameObject.GetComponent<AchiveManager>().UpdateCounters();

            PlayerPrefs.SetInt(IsLockSaveKey + GameController.levelType, 1);
            ChooseLevel((int)GameController.levelType);
            // Cleared here so that a later single-item reward falls through to the
            // OpenCharacterForADS check.
            OpenCharacterAndLevelForADS = false;
        }
        else if (OpenCharacterForADS == true)
        {
            PlayerPrefs.SetInt(IsLockSaveKey + GameController.characterType, 1);
            ChooseCharacter((int)GameController.characterType);
            int OpenAllCharactersCount = PlayerPrefs.GetInt(AchiveManager.OpenAllCharactersCountSaveKey, 1);
            OpenAllCharactersCount += 1;
            PlayerPrefs.SetInt(AchiveManager.OpenAllCharactersCountSaveKey, OpenAllCharactersCount);
            gameObject.GetComponent<AchiveManager>().UpdateCounters();
        }
        else
        {
            PlayerPrefs.SetInt(IsLockSaveKey + GameController.levelType, 1);
            ChooseLevel((int)GameController.levelType);
        }
    }

    /// <summary>
    /// Every case follows the same steps. It sets GameController.characterType, saves it as the
    /// current character even when locked, shows its sprite at native size and its localized name,
    /// and sends an analytics event. It then updates the lock overlay and canPlay. A value outside
    /// the listed cases hits default and changes nothing except the counter and click at the end.
    /// </summary>
    void ChooseCharacter(int i)
    {
        switch ((GameController.CharacterTypes)i)
        {
            case GameController.CharacterTypes.Cat:

                GameController.characterType = GameController.CharacterTypes.Cat;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.Cat);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.Cat));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.Cat.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.CAT), 0);

                // canPlay is cleared here only when this character is locked. The check below sets
                // it back to true only when both flags are nonzero, so a locked level keeps it
                // false.
                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.Cat, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                // This check uses the GameController fields just written, so it tests the new
                // character paired with the current level. If either flag is 0, canPlay keeps its
                // earlier value.
                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.CharacterTypes.CatThief:

                GameController.characterType = GameController.CharacterTypes.CatThief;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.CatThief);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.CatThief));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.CatThief.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.CAT_THIEF), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.CatThief, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.CharacterTypes.Caveman:

                GameController.characterType = GameController.CharacterTypes.Caveman;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.Caveman);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.Caveman));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.Caveman.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.MAN), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.Caveman, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.CharacterTypes.Dragon:

                GameController.characterType = GameController.CharacterTypes.Dragon;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.Dragon);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.Dragon));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.Dragon.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.DRAGON), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.Dragon, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.CharacterTypes.JellyBear:

                GameController.characterType = GameController.CharacterTypes.JellyBear;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.JellyBear);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.JellyBear));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.JellyBear.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.BEAR), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.JellyBear, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.CharacterTypes.Knight:

                GameController.characterType = GameController.CharacterTypes.Knight;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.Knight);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.Knight));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.Knight.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.KNIGHT), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.Knight, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.CharacterTypes.Zombie:

                GameController.characterType = GameController.CharacterTypes.Zombie;
                PlayerPrefs.SetInt(GameController.CharacterSaveKey, (int)GameController.CharacterTypes.Zombie);

                CurrentCharacter.sprite = Resources.Load<Sprite>("Character_" + nameof(GameController.CharacterTypes.Zombie));
                currentCharacterName.text = Localizator.GetTextValue(GameController.CharacterTypes.Zombie.ToString());
                CurrentCharacter.SetNativeSize();

                AnalHelper.SendContentEvent(nameof(AnalHelper.HeroesContent.ZOMBIE), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.CharacterTypes.Zombie, 0) == 0)
                {
                    canPlay = false;
                    CharacterLock.SetActive(true);
                }
                else
                {
                    CharacterLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }
                break;

            default:
                break;
        }

        // Runs on every call, including the call from Start and the default branch, so browsing
        // the picker adds one to ADS.countADS per step.
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    #endregion

    #region LEVELS
    public void OnClick_LevelRight()
    {
        levelSwitcher_I += 1;
 
        // Same wraparound as the character arrows, bounded by levelSwitcher_I_Max.
        if (levelSwitcher_I >= levelSwitcher_I_Max)
        {
            levelSwitcher_I = 0;
        }

        ChooseLevel(levelSwitcher_I);
    }
    public void OnClick_LevelLeft()
    {
        levelSwitcher_I -= 1;

        // Stepping left from 0 wraps to levelSwitcher_I_Max - 1.
        if (levelSwitcher_I < 0)
        {
            levelSwitcher_I = levelSwitcher_I_Max - 1;
        }

        ChooseLevel(levelSwitcher_I);
    }

    /// <summary>
    /// Mirrors ChooseCharacter for levels. Each case stores levelType and the saved level, shows
    /// the preview sprite and localized name, sends an analytics event, and then updates LevelLock
    /// and canPlay. Unlike the character image, the preview is not resized to its native size.
    /// </summary>
    void ChooseLevel(int i)
    {
        switch ((GameController.LevelTypes)i)
        {
            case GameController.LevelTypes.AncientCemetery:

                GameController.levelType = GameController.LevelTypes.AncientCemetery;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.AncientCemetery);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_ancient_cemetery");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.AncientCemetery.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.ANCIENT_SYMMETRY), 0);

                // canPlay is cleared only for a locked level. If this level is unlocked but the
                // character is locked, the value left by the last ChooseCharacter call stands.
                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.AncientCemetery, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                // True only when the new level and the current character both have nonzero unlock
                // flags.
                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.LevelTypes.Castle:

                GameController.levelType = GameController.LevelTypes.Castle;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.Castle);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_castle");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.Castle.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.CASTLE), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.Castle, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.LevelTypes.DenseForest:

                GameController.levelType = GameController.LevelTypes.DenseForest;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.DenseForest);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_dense_forest");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.DenseForest.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.DENSE_FOREST), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.DenseForest, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.LevelTypes.Forest:

                GameController.levelType = GameController.LevelTypes.Forest;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.Forest);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_forest");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.Forest.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.FOREST), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.Forest, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.LevelTypes.GreenHills:

                GameController.levelType = GameController.LevelTypes.GreenHills;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.GreenHills);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_green_hills");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.GreenHills.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.GREEN_HILLS), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.GreenHills, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.LevelTypes.Rockies:

                GameController.levelType = GameController.LevelTypes.Rockies;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.Rockies);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_rockies");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.Rockies.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.ROCKIES), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.Rockies, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            case GameController.LevelTypes.Sahara:

                // IsFirstSessionSettings writes Sahara's flag as 1 on every start, so when this
                // case is reached its overlay is hidden and the level never blocks play.
                GameController.levelType = GameController.LevelTypes.Sahara;
                PlayerPrefs.SetInt(GameController.LevelSaveKey, (int)GameController.LevelTypes.Sahara);

                CurrentLevel.sprite = Resources.Load<Sprite>("LvlUI_sahara");
                currentLevelName.text = Localizator.GetTextValue(GameController.LevelTypes.Sahara.ToString());

                AnalHelper.SendContentEvent(nameof(AnalHelper.LocationContent.SAHARA), 0);

                if (PlayerPrefs.GetInt(IsLockSaveKey + GameController.LevelTypes.Sahara, 0) == 0)
                {
                    canPlay = false;
                    LevelLock.SetActive(true);
                }
                else
                {
                    LevelLock.SetActive(false);
                }

                if (   PlayerPrefs.GetInt(IsLockSaveKey + GameController.levelType, 0) != 0
                    && PlayerPrefs.GetInt(IsLockSaveKey + GameController.characterType, 0) != 0)
                {
                    canPlay = true;
                }

                break;

            default:
                break;
        }

        // As in ChooseCharacter, every call counts toward ADS.countADS and plays a click,
        // including the load from Start and the reward callback.
        ADS.countADS += 1;
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
    }
    #endregion

    #endregion
}
