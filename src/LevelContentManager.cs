/*
 * Sets up and runs one level. It picks the level's backgrounds, road sprites and enemy pair from
 * GameController.levelType, and shows only the chosen character. Two coroutines then run side by
 * side: IncreaseSpeed keeps raising a speed coefficient and pushes its clamped value into the
 * shared tiling coefficient and the character animation, while EnemySpawning launches the day and
 * night enemies, first through a scripted tutorial when TutorialHelper.Tutorial is set.
 * Switcher_DayNight flips the sprites and passes the new phase to every EnemyCtrl that Start
 * collected.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelContentManager : MonoBehaviour
{
    private RunningManager _RunningManager;

    #region Character GO
    [SerializeField]
    private GameObject CatCharacter;
    [SerializeField]
    private GameObject CatThiefCharacter;
    [SerializeField]
    private GameObject CavemanCharacter;
    [SerializeField]
    private GameObject DragonCharacter;
    [SerializeField]
    private GameObject JellyBearCharacter;
    [SerializeField]
    private GameObject KnightCharacter;
    [SerializeField]
    private GameObject ZombieCharacter;
    #endregion

    #region Level Sprite
    [Space(10)]
    [SerializeField]
    private SpriteRenderer BG;
    /// <summary>
    /// The day and night variants are loaded once in ChooseLevel_andEnemies and swapped by
    /// Switcher_DayNight.
    /// </summary>
    private Sprite BGDay;
    private Sprite BGNight;
    [SerializeField]
    private SpriteRenderer Road;
    private Sprite roadDay;
    private Sprite roadNight;
    #endregion

    private int Day;
    public bool _IsDay
    {
        get
        {
            return IsDay;
        }
    }

    private Animation2D_Characters ChatacterAnimation;

    #region Enemies
    /// <summary>
    /// Overwritten in Awake with the pair for the chosen level; these two are the only enemies that
    /// EnemySpawning launches.
    /// </summary>
    [SerializeField]
    private EnemyCtrl DayEnemy;
    [SerializeField]
    private EnemyCtrl NightEnemy;

    [Space(7)]
    [SerializeField]
    private EnemyCtrl AncientCemetery_DayEnemy;
    [SerializeField]
    private EnemyCtrl AncientCemetery_NightEnemy;

    [Space(2)]
    [SerializeField]
    private EnemyCtrl Castle_DayEnemy;
    [SerializeField]
    private EnemyCtrl Castle_NightEnemy;

    [Space(2)]
    [SerializeField]
    private EnemyCtrl DenseForest_DayEnemy;
    [SerializeField]
    private EnemyCtrl DenseForest_NightEnemy;

    [Space(2)]
    [SerializeField]
    private EnemyCtrl Forest_DayEnemy;
    [SerializeField]
    private EnemyCtrl Forest_NightEnemy;

    [Space(2)]
    [SerializeField]
    private EnemyCtrl GreenHills_DayEnemy;
    [SerializeField]
    private EnemyCtrl GreenHills_NightEnemy;

    [Space(2)]
    [SerializeField]
    private EnemyCtrl Rockies_DayEnemy;
    [SerializeField]
    private EnemyCtrl Rockies_NightEnemy;

    [Space(2)]
    [SerializeField]
    private EnemyCtrl Sahara_DayEnemy;
    [SerializeField]
    private EnemyCtrl Sahara_NightEnemy;

    /// <summary>
    /// Holds every EnemyCtrl in the scene, not just the chosen pair, so all of them follow day and
    /// night changes.
    /// </summary>
    private EnemyCtrl[] EnemiesCtrls;
    #endregion

    private bool IsDay = true;
    private int Night = 1;

    /// <summary>
    /// SpeedCoefficient itself grows without bound, and only the values pushed out are clamped to
    /// Min..Max. Spawning compares the raw value with Max / 2, which is 4.
    /// </summary>
    private float SpeedCoefficient = 1;
    private float SpeedCoefficient_Min = 1;
    private float SpeedCoefficient_Min_NotTutor = 2f;
    private float SpeedCoefficient_Max = 8;

    [Space(5)]
    [SerializeField]
    private float increaseSpeed = 10;

    void Awake()
    {
        // Runs in Awake, so the sprites, the enemy pair and the active character are in place
        // before Start looks them up.
        ChooseLevel_andEnemies();
        ChooseCharacter();
        
        // Starts the shared tiling speed at the tutorial floor of 1; IncreaseSpeed raises it from
        // then on.
        SpriteTilingHelper.TilingSpeedCoefficient = SpeedCoefficient_Min;
    }
    void Start()
    {
        _RunningManager = FindObjectOfType<RunningManager>();
        // FindGameObjectWithTag finds only active objects, so this lookup relies on
        // ChooseCharacter having activated the chosen character in Awake.
        ChatacterAnimation = GameObject.FindGameObjectWithTag("Character").GetComponent<Animation2D_Characters>();
        // Switcher_DayNight loops over this array, so it must not be called before Start has
        // filled it.
        EnemiesCtrls = FindObjectsOfType<EnemyCtrl>();
        
        StartCoroutine(IncreaseSpeed());
        StartCoroutine(EnemySpawning());
    }

    private void ChooseLevel_andEnemies()
    {
        // A level type with no case keeps the serialized DayEnemy and NightEnemy and leaves the
        // night sprites null.
        switch (GameController.levelType)
        {
            case GameController.LevelTypes.AncientCemetery:
                BGDay = Resources.Load<Sprite>("bg_ancient_cemetery_day");
                BGNight = Resources.Load<Sprite>("bg_ancient_cemetery_night");
                roadDay = Resources.Load<Sprite>("floor_ancient_cemetery_day");
                roadNight = Resources.Load<Sprite>("floor_ancient_cemetery_night");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = AncientCemetery_DayEnemy;
                NightEnemy = AncientCemetery_NightEnemy;
                break;
            case GameController.LevelTypes.Castle:
                BGDay = Resources.Load<Sprite>("bg_castle_day");
                BGNight = Resources.Load<Sprite>("bg_castle_night");
                roadDay = Resources.Load<Sprite>("floor_day_castle");
                roadNight = Resources.Load<Sprite>("floor_night_castle");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = Castle_DayEnemy;
                NightEnemy = Castle_NightEnemy;
                break;
            case GameController.LevelTypes.DenseForest:
                BGDay = Resources.Load<Sprite>("bg_part_dense_forest_day_");
                BGNight = Resources.Load<Sprite>("bg_part_dense_forest_night_");
                roadDay = Resources.Load<Sprite>("floor_day_dense_forest");
                roadNight = Resources.Load<Sprite>("floor_night_dense_forest");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = DenseForest_DayEnemy;
                NightEnemy = DenseForest_NightEnemy;
                break;
            case GameController.LevelTypes.Forest:
                BGDay = Resources.Load<Sprite>("bg_forest_day");
                BGNight = Resources.Load<Sprite>("bg_forest_night");
                roadDay = Resources.Load<Sprite>("floor_day_forest");
                roadNight = Resources.Load<Sprite>("floor_night_forest");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = Forest_DayEnemy;
                NightEnemy = Forest_NightEnemy;
                break;
            case GameController.LevelTypes.GreenHills:
                BGDay = Resources.Load<Sprite>("bg_green_hills_day");
                BGNight = Resources.Load<Sprite>("bg_green_hills_night");
                roadDay = Resources.Load<Sprite>("floor_green_hills_day");
                roadNight = Resources.Load<Sprite>("floor_green_hills_night");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = GreenHills_DayEnemy;
                NightEnemy = GreenHills_NightEnemy;
                break;
            case GameController.LevelTypes.Rockies:
                BGDay = Resources.Load<Sprite>("bg_rockies_day");
                BGNight = Resources.Load<Sprite>("bg_rockies_night");
                roadDay = Resources.Load<Sprite>("floor_day_rockies");
                roadNight = Resources.Load<Sprite>("floor_night_rockies");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = Rockies_DayEnemy;
                NightEnemy = Rockies_NightEnemy;
                break;
            case GameController.LevelTypes.Sahara:
                BGDay = Resources.Load<Sprite>("bg_sahara_day_");
                BGNight = Resources.Load<Sprite>("bg_sahara_night_");
                roadDay = Resources.Load<Sprite>("floor_sahara_day");
                roadNight = Resources.Load<Sprite>("floor_sahara_night");

                BG.sprite = BGDay;
                Road.sprite = roadDay;

                DayEnemy = Sahara_DayEnemy;
                NightEnemy = Sahara_NightEnemy;
                break;
        }
    }

    private void ChooseCharacter()
    {
        // Each case activates one character and deactivates the other six; a type without a case
        // falls back to the cat.
        switch (GameController.characterType)
        {
            case GameController.CharacterTypes.Cat:
                CatCharacter.SetActive(true);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(false);
                break;
            case GameController.CharacterTypes.CatThief:
                CatCharacter.SetActive(false);
                CatThiefCharacter.SetActive(true);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(false);
                break;
            case GameController.CharacterTypes.Caveman:
                CatCharacter.SetActive(false);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(true);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(false);
                break;
            case GameController.CharacterTypes.Dragon:
                CatCharacter.SetActive(false);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(true);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(false);
                break;
            case GameController.CharacterTypes.JellyBear:
                CatCharacter.SetActive(false);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(true);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(false);
                break;
            case GameController.CharacterTypes.Knight:
                CatCharacter.SetActive(false);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(true);
                ZombieCharacter.SetActive(false);
                break;
            case GameController.CharacterTypes.Zombie:
                CatCharacter.SetActive(false);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(true);
                break;
            default:
                CatCharacter.SetActive(true);
                CatThiefCharacter.SetActive(false);
                CavemanCharacter.SetActive(false);
                DragonCharacter.SetActive(false);
                JellyBearCharacter.SetActive(false);
                KnightCharacter.SetActive(false);
                ZombieCharacter.SetActive(false);
                break;
        }
    }

    public void Switcher_DayNight()
    {
        // EnemySpawning brings time to 0 during its tutorial pauses, and this switch is what
        // restores normal speed.
        if (TutorialHelper.Tutorial)
        {
            Time.timeScale = 1;
        }

        // Every enemy gets the new phase, so one that is mid-trip gains or loses its collider at
        // once.
        if (IsDay)
        {
            BG.sprite = BGNight;
            Road.sprite = roadNight;
            IsDay = false;
            for (int i = 0; i < EnemiesCtrls.Length; i++)
            {
                EnemiesCtrls[i].DayNightSwitcher(IsDay);
            }
        }
        else
        {
            BG.sprite = BGDay;
            Road.sprite = roadDay;
            IsDay = true;
            for (int i = 0; i < EnemiesCtrls.Length; i++)
            {
                EnemiesCtrls[i].DayNightSwitcher(IsDay);
            }
        }
    }

    IEnumerator IncreaseSpeed()
    {
        float delay = 0.3f;


        if (!TutorialHelper.Tutorial)
        {
            // Outside the tutorial the run starts at coefficient 2, and the clamp floor rises to 2
            // as well.
            SpeedCoefficient_Min = SpeedCoefficient_Min_NotTutor;
            SpeedCoefficient = SpeedCoefficient_Min;
        }

        while (true)
        {
            yield return null;

            // The wait is delay times the frame time, about 0.005 s at 60 fps, so together with
            // the yield above, each pass spans a couple of frames.
            yield return new WaitForSeconds(delay * Time.deltaTime);
            // The growth per pass is increaseSpeed times the frame time. At 10 and 60 fps that is
            // about 0.17, so climbing from 2 to the cap of 8 takes roughly 36 passes.
            SpeedCoefficient = SpeedCoefficient + increaseSpeed * Time.deltaTime;
            // The raw coefficient keeps climbing past 8 while the exported values stay capped.
            SpriteTilingHelper.TilingSpeedCoefficient = Mathf.Clamp(SpeedCoefficient, SpeedCoefficient_Min, SpeedCoefficient_Max);
            ChatacterAnimation._AnimationSpeedCoefficient = Mathf.Clamp(SpeedCoefficient, SpeedCoefficient_Min, SpeedCoefficient_Max);
        }
    }

    IEnumerator EnemySpawning()
    {
        // The Ghost counter tracks NightEnemy launches in a row and the Cloud counter tracks
        // DayEnemy launches; Successively_Max caps each streak at 2.
        int SuccessivelySpawn_Ghost = 0;
        int SuccessivelySpawn_Cloud = 0;
        int Successively_Max = 2;

        float spawnDelay_Max = 1.1f;
        float spawnDelay_Min = 0.7f;
        // specialDelay sums the random waits since the last fixed wait, and spawned records
        // whether the last pass launched an enemy.
        float specialDelay = 0;
        bool spawned = false;

        float tutorialSpawnDelay = 3;
        float tutorialSpawnDelay_Max = 3;
        float tutorialSpawnDelay_Min = 1.5f;
        int speedTimeStopper = 3;

        // The body clears TutorialHelper.Tutorial near its end, so this loop runs its script only
        // once.
        while (TutorialHelper.Tutorial)
        {
            TutorialHelper.BlockSwitcher = true;

            DayEnemy.EnemyMove();
            yield return new WaitForSeconds(tutorialSpawnDelay_Max);
            // Eases time to a stop instead of cutting it. Each frame removes 3 × the unscaled
            // frame time × the tiling coefficient; unscaled time is used because scaled time
            // shrinks as timeScale drops. At a coefficient of 1 and 60 fps that is 0.05 per frame,
            // about 18 frames from 1 to 0.1, after which it snaps to 0.
            while (Time.timeScale > 0.1f)
            {
                Time.timeScale = Mathf.Clamp(Time.timeScale - speedTimeStopper * Time.unscaledDeltaTime * SpriteTilingHelper.TilingSpeedCoefficient, 0, 1);
                yield return null;
            }
            Time.timeScale = 0;

            TutorialHelper.TutorialObj.SetActive(true);
            // BlockSwitcher is lowered only while time is stopped. WaitForSeconds runs on scaled
            // time, so this wait, and the raise after it, finishes only once timeScale goes back
            // above 0, as Switcher_DayNight sets it during the tutorial.
            TutorialHelper.BlockSwitcher = false;
            yield return new WaitForSeconds(0.01f);
            TutorialHelper.BlockSwitcher = true;

            yield return new WaitForSeconds(tutorialSpawnDelay);

            NightEnemy.EnemyMove();
            yield return new WaitForSeconds(tutorialSpawnDelay_Min);
            while (Time.timeScale > 0.1f)
            {
                Time.timeScale = Mathf.Clamp(Time.timeScale - speedTimeStopper * Time.unscaledDeltaTime * SpriteTilingHelper.TilingSpeedCoefficient, 0, 1);
                yield return null;
            }
            Time.timeScale = 0;
            TutorialHelper.BlockSwitcher = false;
            yield return new WaitForSeconds(0.01f);
            TutorialHelper.BlockSwitcher = true;

            yield return new WaitForSeconds(tutorialSpawnDelay_Max);

            TutorialHelper.BlockSwitcher = false;

            TutorialHelper.Tutorial = false;
            TutorialHelper.TutorialObj.SetActive(false);

            // The completion flag and event are recorded for the control type the tutorial ran
            // with; any other type records nothing.
            if (TutorialHelper.TutorialType == GameController.ControlTypes.NotSensor)
            {
                PlayerPrefs.SetInt(GameController.TutorialNotSensorDoneKey, 1);

                AnalHelper.SendButtonEvent("GAME", "TUTORIAL_CONTROL_BUTTON_TUTORIAL_COMPLETE");
            }
            else if (TutorialHelper.TutorialType == GameController.ControlTypes.Sensor)
            {
                PlayerPrefs.SetInt(GameController.TutorialSensorDoneKey, 1);

                AnalHelper.SendButtonEvent("GAME", "TUTORIAL_LIGHT_DETECTOR_TUTORIAL_COMPLETE");
            }
        }

        while (true)
        {
            // Float Range includes both ends, giving a wait between 0.7 and 1.1 seconds.
            float delay = UnityEngine.Random.Range(spawnDelay_Min, spawnDelay_Max);

            // At speeds above 4, a pass that follows one which spawned nothing is retried on the
            // next frame with no wait.
            if (!spawned && SpeedCoefficient > SpeedCoefficient_Max / 2)
            {
                yield return null;
            }
            else if (specialDelay < spawnDelay_Max)
            {
                // Below speed 4 the random wait becomes 3 s, which alone pushes specialDelay past
                // 1.1, so slow play alternates this 3 s wait with a fixed 3 s wait. At higher
                // speed, waits of 0.8 s and 0.9 s sum to 1.7, so the next pass takes the 1.5 s
                // fixed wait and resets the sum.
                if (SpeedCoefficient < SpeedCoefficient_Max / 2)
                {
                    delay = tutorialSpawnDelay_Max;
                }

                yield return new WaitForSeconds(delay);

                specialDelay += delay;
                spawned = false;

            }
            else if (SpeedCoefficient > SpeedCoefficient_Max / 2)
            {
                yield return new WaitForSeconds(tutorialSpawnDelay_Min);

                specialDelay = 0;
                spawned = false;
            }
            else
            {
                // Reached when the sum has reached 1.1 and speed is at most 4, exactly 4 included.
                yield return new WaitForSeconds(tutorialSpawnDelay_Max);

                specialDelay = 0;
                spawned = false;
            }

            // Integer Range excludes the top, giving 1 to 99. The 49 even results pick the day
            // enemy and the 50 odd ones the night enemy.
            int random = UnityEngine.Random.Range(1, 100);

            random %= 2;
            // The same type can spawn at most twice in a row; each branch waits while its own enemy
            // is still moving.
            if (random == 0 && SuccessivelySpawn_Cloud < Successively_Max && !DayEnemy._EnemyIsMove)
            {
                // A launch resets the other type's streak, so after two day launches in a row the
                // next launch is the night enemy.
                DayEnemy.EnemyMove();
                SuccessivelySpawn_Cloud++;
                SuccessivelySpawn_Ghost = 0;
                spawned = true;
            }
            else if (random == 1 && SuccessivelySpawn_Ghost < Successively_Max && !NightEnemy._EnemyIsMove)
            {
                NightEnemy.EnemyMove();
                SuccessivelySpawn_Ghost++;
                SuccessivelySpawn_Cloud = 0;
                spawned = true;
            }

            // When the roll lands on a type that is capped or still moving, nothing spawns and
            // spawned stays false, so at speeds above 4 the next pass retries at once.
            yield return null;
        }
    }

    public void ADSHandlerFinished()
    {
        // Drops the speed to the floor, 1 in the tutorial and 2 otherwise. IncreaseSpeed keeps
        // running and climbs again from there.
        SpeedCoefficient = SpeedCoefficient_Min;
        SpriteTilingHelper.TilingSpeedCoefficient = Mathf.Clamp(SpeedCoefficient, SpeedCoefficient_Min, SpeedCoefficient_Max);
        ChatacterAnimation._AnimationSpeedCoefficient = Mathf.Clamp(SpeedCoefficient, SpeedCoefficient_Min, SpeedCoefficient_Max);
    }
}
