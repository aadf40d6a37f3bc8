/*
 * Runs one session of the endless run. It first freezes time for a 3-2-1 countdown, then ticks a
 * scaled-time clock that adds score and distance each second from the shared speed multiplier. The
 * first loss while online slows time to a halt and opens a five-second continue window tied to a
 * rewarded ad. A later loss, an offline loss or a lapsed window ends the run, saves score, record
 * flag and meters to PlayerPrefs and spawns the game-over prefab. Day/night toggling is handled
 * here, and so is per-run task progress, which is written when the player returns to the main
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RunningManager : MonoBehaviour
{

    public static readonly string SecondsCountSaveKey = "SecondsCountSaveKey";
    /// <summary>
    /// Key under which GameOver stores the whole-meter distance of the finished run.
    /// </summary>
    public static readonly string MetersCountSaveKey = "MetersCountSaveKey";



   

    /// <summary>
    /// Looked up in OnEnable, so the click and lose sounds need a SoundManager in the scene by the
    /// time this object is enabled.
    /// </summary>
    private SoundManager _SoundManager;



    #region ContinueShow

    [SerializeField]
    private GameObject LifeForADSWindow;
    [SerializeField]
    private Text TimerADS;

    [Space(3f)]
    [SerializeField]
    private GameObject GameOverPrefab;

    /// <summary>
    /// Set only on the final loss; from then on day/night switching is ignored.
    /// </summary>
    private bool isGameOver = false;
    /// <summary>
    /// True once the continue offer has been used, so the next PlayerLose skips the offer and ends
    /// the run.
    /// </summary>
    private bool FirstGameOver = false;

    /// <summary>
    /// Set when the player asks for the rewarded ad; ADSTimer reads it when its countdown ends to
    /// decide whether to end the run.
    /// </summary>
    private bool ADSChoosed = false;

    #endregion

    private LevelContentManager _LevelContentManager;

    #region DayNightSwitcher

    [Space(3f)]
    [SerializeField]
    private GameObject ButtonDayNightSwitcher;
    [SerializeField]
    private GameObject ButtonToMainMenu;

    private Sprite BtnImgDay;
    private Sprite BtnImgNight;

    private Sprite BtnToMenuImgDay;
    private Sprite BtnToMenuImgNight;


    #endregion

    #region Score




    /// <summary>
    /// Meters gained per tick for each unit of TilingSpeedCoefficient.
    /// </summary>
    private float MetersScoreCoefficient = 0.3f;
    /// <summary>
    /// Score gained per tick is TilingSpeedCoefficient * 0.5. The fraction that the int cast
    /// leaves is carried to the next tick, so at coefficient 1 every second tick adds 1; at
    /// coefficient 2 each tick adds 1.
    /// </summary>
    private float ScoreCoefficient = 0.5f;
    private float scoreFraction;


    [Space(3f)]
    [SerializeField]
    private Text MetersCount;
    /// <summary>
    /// Float accumulator that keeps the fractional distance; Meters is its truncated copy, used for
    /// display, saving and tasks.
    /// </summary>
    private float meters;
    private int Meters;

    [SerializeField]
    private Text Timer;
    /// <summary>
    /// Whole scaled seconds since the countdown ended; Timer_ increments it and CheckTasks adds it
    /// to the seconds-based tasks.
    /// </summary>
    private int sec;

    [SerializeField]
    private Text ScoreCount;
    [SerializeField]
    private GameObject NewRecord;
    private int Score = 0;
    /// <summary>
    /// Best score, loaded from PlayerPrefs in Start.
    /// </summary>
    private int ScoreRecord = 0;
    /// <summary>
    /// Latches once the score passes the record, so the banner is shown only once and PlayerLose
    /// knows to overwrite the saved record.
    /// </summary>
    private bool isNewRecord = false;
    #endregion

    #region StartDelay
    [SerializeField]
    private Text StartTimer;
    #endregion

    #region TasksStars

    /// <summary>
    /// Number of star levels per task; CheckTasks clamps its table index to 0..TaskStarsMax-1.
    /// </summary>
    private int TaskStarsMax = 3;

    #endregion

    public int _Sec
    {
        get { return sec; }
    }

    /// <summary>
    /// Adds one point straight to the score, outside the per-second tick; scoreFraction is left as
    /// it is.
    /// </summary>
    public void AddScore()
    {
        Score += 1;
    }

    /// <summary>
    /// Called once per scaled second by Timer_, so score, meters and the record banner all update
    /// on the same tick.
    /// </summary>
    public void CalculateScore()
    {
        float calculatedScore = Score + scoreFraction;
        calculatedScore += SpriteTilingHelper.TilingSpeedCoefficient * ScoreCoefficient;
        // The cast truncates; the fraction is kept for the next call, as with meters.
        Score = (int)calculatedScore;
        scoreFraction = calculatedScore - Score;
        ScoreCount.text = Localizator.GetTextValue("score") + " " + Score.ToString();

        // The float itself is never truncated, so its fraction carries on its own: at coefficient
        // 1, after four ticks meters is about 1.2 and Meters is 1.
        meters += SpriteTilingHelper.TilingSpeedCoefficient * MetersScoreCoefficient;
        Meters = (int)meters;
        MetersCount.text = Localizator.GetTextValue("Meters_count") + " " + Meters.ToString();



        // The comparison is strict, so tying the record does not count; with no saved record, any
        // score of 1 or more does.
        if (!isNewRecord && Score > ScoreRecord)
        {
            NewRecord.SetActive(true);
            isNewRecord = true;
        }

    }

    /// <summary>
    /// Shows zeros until the first tick, which only comes several real seconds later, after the
    /// countdown.
    /// </summary>
    private void Awake()
    {

        ScoreCount.text = Localizator.GetTextValue("score") + " " + 0;
        MetersCount.text = Localizator.GetTextValue("Meters_count") + " " + 0;

        
    }


    private void OnEnable()
    {
        _SoundManager = FindObjectOfType<SoundManager>();
        // The countdown runs on each enable and keeps time frozen until it finishes.
        StartDelay();
    }

    private void Start()
    {
        _LevelContentManager = FindObjectOfType<LevelContentManager>();
        // Read here, before any tick can compare against it, because ticks only start after the
        // countdown.
        ScoreRecord = PlayerPrefs.GetInt(GameController.ScoreRecordSaveKey, 0);
     

        LoadSpritesFromResources();

        #region ControlType==Sensor

        // In Sensor control the button is hidden, and day/night changes come through
        // SetIsDay_OnlyForSensor instead.
        if (GameController.controlType == GameController.ControlTypes.Sensor)
        {
            //если визуальное управление
            ButtonDayNightSwitcher.SetActive(false);
        }

        #endregion

    }

    /// <summary>
    /// Loads the day and night art for both buttons from Resources; OnClick_SwitchDayNight picks
    /// between them.
    /// </summary>
    public void LoadSpritesFromResources()
    {
        BtnImgDay = Resources.Load<Sprite>("btn_switch_day");
        BtnImgNight = Resources.Load<Sprite>("btn_switch_night");
        BtnToMenuImgDay = Resources.Load<Sprite>("ToMenu_Day");
        BtnToMenuImgNight = Resources.Load<Sprite>("ToMenu_Night");
    }


    /// <summary>
    /// Records task progress for this run, then counts an ad view and hands the switch to the
    /// StartScreen scene to the ADS component. Score and record are not written here; PlayerLose is
    /// where they are saved.
    /// </summary>
    public void OnClick_ToMainMenu()
    {
        // Must run before the scene load, while Meters and sec still hold this run's totals.
        CheckTasks();

        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
        ADS.countADS = ADS.countADS + 1;
        FindObjectOfType<ADS>().ShowInterstitialAndLoadScene("StartScreen");
        
    }

    /// <summary>
    /// СМЕНА ДНЯ / НОЧИ
    /// </summary>
    public void OnClick_SwitchDayNight()
    {
        if (isGameOver)
        {
            return;
        }

        if (TutorialHelper.BlockSwitcher)
        {
            return;
        }

        // The state is toggled first and _IsDay is read back afterwards, so the button art follows
        // whatever state LevelContentManager actually ended in.
        _LevelContentManager.Switcher_DayNight();

        if (_LevelContentManager._IsDay)
        {
            //если день
            ButtonDayNightSwitcher.GetComponent<Image>().sprite = BtnImgDay;
            ButtonToMainMenu.GetComponent<Image>().sprite = BtnToMenuImgDay;
        }
        else
        {
            ButtonDayNightSwitcher.GetComponent<Image>().sprite = BtnImgNight;
            ButtonToMainMenu.GetComponent<Image>().sprite = BtnToMenuImgNight;
        }
    }

    #region ADS

    public void OnClick_ShowVideoADS()
    {
        _SoundManager.PlaySound(SoundManager.ChooseSound.Click);
        // Setting this before the ad starts keeps ADSTimer from ending the run when its countdown
        // runs out while the ad plays.
        ADSChoosed = true;
        FindObjectOfType<ADS>().ShowVideoAds();
        ADS.countADS = ADS.countADS + 1;

        AnalHelper.SendAdsEvent(AnalHelper.AdsType.REWARDED_UNITY, "CONTINUE_RUN", true);
    }

    #endregion

    /// <summary>
    /// СМЕНА ДНЯ / НОЧИ, В РЕЖИМЕ SENSOR
    /// </summary>
    public void SetIsDay_OnlyForSensor(bool isDay)
    {
        if (isGameOver)
        {
            return;
        }

        if (GameController.controlType == GameController.ControlTypes.Sensor)
        {
            //Если отображение уже такое, как нужно, то не переключать
            if (isDay != _LevelContentManager._IsDay)
            {
                // Toggling only on a mismatch makes repeated calls with the same value do nothing.
                // The toggle still obeys the game-over and tutorial checks in
                // OnClick_SwitchDayNight.
                OnClick_SwitchDayNight();
            }

        }
    }

    #region StartDelay

    private void StartDelay()
    {
        // A timeScale of 0 stops scaled time and the Timer_ clock until Delay321 sets it back to
        // 1.
        Time.timeScale = 0f;
        StartCoroutine(Delay321());
    }

    /// <summary>
    /// Uses real-time waits, because scaled waits would never finish at timeScale 0. After a first
    /// real second it shows 3, 2 and 1 one second apart, then the animated start text at about four
    /// seconds, and only then unfreezes time. The text is cleared two real seconds later, after
    /// which the clock starts, so the first tick comes about seven seconds after enable at normal
    /// speed. Each while loop runs once and then breaks.
    /// </summary>
    IEnumerator Delay321()
    {
        int delay = 1;
        while (true)
        {
            yield return new WaitForSecondsRealtime(delay);
            StartTimer.text = "3";
            yield return new WaitForSecondsRealtime(delay);
            StartTimer.text = "2";
            yield return new WaitForSecondsRealtime(delay);
            StartTimer.text = "1";
            yield return new WaitForSecondsRealtime(delay);
            // The Animator on the countdown text is switched on only for the start word.
            StartTimer.GetComponent<Animator>().enabled = true;
            StartTimer.text = Localizator.GetTextValue("start");
            break;
        }
        Time.timeScale = 1f;

        while (true)
        {
            yield return new WaitForSecondsRealtime(delay * 2);
            StartTimer.text = string.Empty;
            break;
        }

        StartCoroutine(Timer_());

    }
    #endregion

    /// <summary>
    /// Uses a scaled wait, so the clock, score and meters stop while time is frozen for the
    /// continue window or game over, and resume once timeScale is back to 1.
    /// </summary>
    IEnumerator Timer_()
    {
        int delay = 1;
        while (true)
        {
            yield return new WaitForSeconds(delay);
            sec++;
            Timer.text = SecondsToClockFormat(sec);

            CalculateScore();
        }
    }

    /// <summary>
    /// Formats seconds as zero-padded mm:ss with minutes uncapped: 125 gives 02:05 and 6000 gives
    /// 100:00. The local sec hides the field of the same name.
    /// </summary>
    string SecondsToClockFormat(int seconds)
    {
        int min = seconds / 60;
        int sec = seconds % 60;

        string m1, s2;
        m1 = (min < 10) ? "0" + min.ToString() : min.ToString();
        s2 = (sec < 10) ? "0" + sec.ToString() : sec.ToString();
        return m1 + ":" + s2;
    }

    /// <summary>
    /// The first loss with a network connection offers a continue; any later loss, or a loss while
    /// offline, ends the run. A lapsed continue window calls back into this method, which then
    /// takes the ending branch because FirstGameOver is already set.
    /// </summary>
    public void PlayerLose()
    {
        if (!FirstGameOver && Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(LifeForADS());
            FirstGameOver = true;
        }
        else
        {

            _SoundManager.PlaySound(SoundManager.ChooseSound.Lose);

            // The last score is always saved, but the record key is overwritten only when this run
            // beat the record; the flag stores which of the two cases happened.
            PlayerPrefs.SetInt(GameController.ScoreSaveKey, Score);
            if (isNewRecord)
            {
                PlayerPrefs.SetInt(GameController.ScoreRecordSaveKey, Score);
                PlayerPrefs.SetInt(GameController.newRecordSaveKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(GameController.newRecordSaveKey, 0);
            }

            // Set before the slowdown starts, so day/night switching is locked during it.
            isGameOver = true;

            StartCoroutine(GameOver());
        }
    }

    /// <summary>
    /// Eases timeScale down using unscaledDeltaTime, because the scaled delta would shrink as time
    /// slows. At 10 per real second and coefficient 1, it drops from 1 past 0.1 in about 0.09 s,
    /// and a higher coefficient stops faster. It then freezes time fully, saves Meters and spawns
    /// the game-over prefab as a child of this object.
    /// </summary>
    IEnumerator GameOver()
    {
        int speed = 10;
        while (Time.timeScale > 0.1f)
        {
            Time.timeScale = Mathf.Clamp(Time.timeScale - speed * Time.unscaledDeltaTime * SpriteTilingHelper.TilingSpeedCoefficient, 0, 1.0f);
            yield return null;
        }
        Time.timeScale = 0f;

        PlayerPrefs.SetInt(MetersCountSaveKey, Meters);

        Instantiate(GameOverPrefab, gameObject.transform);

    }

    #region ADS

    /// <summary>
    /// ADSTimer starts before the slowdown and counts in real time, so the slowdown uses up part of
    /// the five-second window. The same easing as in GameOver brings time to a halt before the
    /// window appears.
    /// </summary>
    IEnumerator LifeForADS()
    {
        StartCoroutine(ADSTimer());
        yield return null;

        int speed = 10;
        while (Time.timeScale > 0.1f)
        {
            Time.timeScale = Mathf.Clamp(Time.timeScale - speed * Time.unscaledDeltaTime * SpriteTilingHelper.TilingSpeedCoefficient, 0, 1.0f);
            yield return null;
        }
        Time.timeScale = 0f;


        LifeForADSWindow.SetActive(true);
    }


    /// <summary>
    /// Counts from 5 down to 0 in real seconds, updating the text at each step. If no ad was chosen
    /// by then, it closes the window and calls PlayerLose again, which ends the run; otherwise it
    /// just stops.
    /// </summary>
    IEnumerator ADSTimer()
    {
        int delay = 1;
        int timer = 5;
        TimerADS.text = timer.ToString();


        while (timer != 0)
        {
            yield return new WaitForSecondsRealtime(delay);
            timer -= delay;
            TimerADS.text = timer.ToString();
            yield return null;
        }

        if (!ADSChoosed)
        {
            LifeForADSWindow.SetActive(false);
            PlayerLose();
        }
    }


    /// <summary>
    /// Resumes the run after the ad: LevelContentManager does its own handling, time goes back to 1
    /// so Timer_ resumes, and the window closes.
    /// </summary>
    public void ADSHandlerFinished()
    {
        _LevelContentManager.ADSHandlerFinished();

        Time.timeScale = 1f;
        LifeForADSWindow.SetActive(false);
    }

    #endregion

    /// <summary>
    /// All five task blocks follow one pattern. Each reads the task's stored star level and clamps
    /// it to pick that level's entry from the table. If the current location and/or character match
    /// that entry, it adds this run's Meters or sec to the stored count. Reaching the entry's Count
    /// raises the level, resets the count to 0 and adds one to the task's need-checked counter.
    /// Example: with a target of 500, a stored 420 and a run of 100 meters, the count reaches 520,
    /// the level rises and the extra 20 is dropped.
    /// </summary>
    void CheckTasks()
    {
        int taskCountInc = 0;
        int currentLvl = 0;

        #region TaskRunMetersLocation

        // The stored level can keep rising past TaskStarsMax, while the clamp keeps reusing the
        // last table entry.
        currentLvl = PlayerPrefs.GetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, 0);

        if (GameController.levelType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Location)
        {
            //если локация совпадает с той, что нужна

            //берем количество метров
            taskCountInc = PlayerPrefs.GetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);
            // Runs that do not match leave the stored count untouched; taskCountInc is re-read
            // from PlayerPrefs in each block, so nothing carries over between tasks.
            taskCountInc += Meters;
            PlayerPrefs.SetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, taskCountInc);


            if (taskCountInc >= TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Count)
            {
                currentLvl++;
                PlayerPrefs.SetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, currentLvl);
                PlayerPrefs.SetInt(TaskManager.TaskRunMetersLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);

                int NeedCkecked = PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersLocationInfo_I, 0);
                // Incremented rather than set to 1, so each level gained adds one more to the
                // stored number.
                NeedCkecked++;
                PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersLocationInfo_I, NeedCkecked);
            }
        }

        #endregion

        #region TaskRunMetersCharacter

        currentLvl = PlayerPrefs.GetInt(TaskManager.TaskRunMetersCharacterInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, 0);

        // Same pattern as the location task above, matched on the selected character instead.
        if (GameController.characterType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersCharacter[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Character)
        {
            //если персонаж совпадает с тем, что нужен

            //берем количество метров
            taskCountInc = PlayerPrefs.GetInt(TaskManager.TaskRunMetersCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);
            taskCountInc += Meters;
            PlayerPrefs.SetInt(TaskManager.TaskRunMetersCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, taskCountInc);


            if (taskCountInc >= TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersCharacter[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Count)
            {
                currentLvl++;
                PlayerPrefs.SetInt(TaskManager.TaskRunMetersCharacterInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, currentLvl);
                PlayerPrefs.SetInt(TaskManager.TaskRunMetersCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);

                int NeedCkecked = PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersCharacterInfo_I, 0);
                NeedCkecked++;
                PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersCharacterInfo_I, NeedCkecked);
            }
        }

        #endregion

        #region TaskRunSecondsLocationInfo

        currentLvl = PlayerPrefs.GetInt(TaskManager.TaskRunSecondsLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, 0);

        // Seconds tasks add sec, the run length in scaled time, instead of meters.
        if (GameController.levelType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Location)
        {
            //если локация совпадает с той, что нужна

            //берем количество секунд
            taskCountInc = PlayerPrefs.GetInt(TaskManager.TaskRunSecondsLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);
            taskCountInc += sec;
            PlayerPrefs.SetInt(TaskManager.TaskRunSecondsLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, taskCountInc);


            if (taskCountInc >= TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Count)
            {
                currentLvl++;
                PlayerPrefs.SetInt(TaskManager.TaskRunSecondsLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, currentLvl);
                PlayerPrefs.SetInt(TaskManager.TaskRunSecondsLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);

                int NeedCkecked = PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunSecondsLocationInfo_I, 0);
                NeedCkecked++;
                PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunSecondsLocationInfo_I, NeedCkecked);
            }
        }

        #endregion

        #region TaskRunSecondsCharacter

        currentLvl = PlayerPrefs.GetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, 0);

        if (GameController.characterType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsCharacter[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Character)
        {
            //если персонаж совпадает с тем, что нужен

            //берем количество секунд
            taskCountInc = PlayerPrefs.GetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);
            taskCountInc += sec;
            PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, taskCountInc);


            if (taskCountInc >= TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsCharacter[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Count)
            {
                currentLvl++;
                PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, currentLvl);
                PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);

                int NeedCkecked = PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunSecondsCharacterInfo_I, 0);
                NeedCkecked++;
                PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunSecondsCharacterInfo_I, NeedCkecked);
            }
        }

        #endregion

        #region TaskRunSecondsCharacterLocation

        currentLvl = PlayerPrefs.GetInt(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, 0);

        // Combined tasks need both the character and the location to match the same table entry.
        if (GameController.characterType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsCharacterLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Character
            && GameController.levelType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsCharacterLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Location)
        {
            //если персонаж и локация совпадают с теми, что нужны

            //берем количество секунд
            taskCountInc = PlayerPrefs.GetInt(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);
            taskCountInc += sec;
            PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, taskCountInc);


            if (taskCountInc >= TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunSecondsCharacterLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Count)
            {
                currentLvl++;
                PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, currentLvl);
                PlayerPrefs.SetInt(TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);

                int NeedCkecked = PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunSecondsCharacterLocationInfo_I, 0);
                NeedCkecked++;
                PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunSecondsCharacterLocationInfo_I, NeedCkecked);
            }
        }

        #endregion

        #region TaskRunMetersCharacterLocation

        currentLvl = PlayerPrefs.GetInt(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, 0);

        if (GameController.characterType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersCharacterLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Character
            && GameController.levelType == TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersCharacterLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Location)
        {
            //если персонаж и локация совпадают с теми, что нужны

            //берем количество метров
            taskCountInc = PlayerPrefs.GetInt(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);
            taskCountInc += Meters;
            PlayerPrefs.SetInt(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, taskCountInc);


            if (taskCountInc >= TaskManagerHelper.TaskValuesHelper._TaskValues.TaskRunMetersCharacterLocation[Mathf.Clamp(currentLvl, 0, TaskStarsMax - 1)].Count)
            {
                currentLvl++;
                PlayerPrefs.SetInt(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey + TaskManager.StarsCount_SupportSaveKey, currentLvl);
                PlayerPrefs.SetInt(TaskManager.TaskRunMetersCharacterLocationInfoSaveKey + TaskManager.Count_SupportSaveKey, 0);

                int NeedCkecked = PlayerPrefs.GetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersCharacterLocationInfo_I, 0);
                NeedCkecked++;
                PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + TaskManager.TaskRunMetersCharacterLocationInfo_I, NeedCkecked);
            }
        }

        #endregion
    }

    private void OnDestroy()
    {
        // Restores normal time so that leaving the scene while time is frozen does not carry
        // timeScale 0 into the next scene.
        Time.timeScale = 1f;
    }
}
