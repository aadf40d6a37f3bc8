/// <summary>
/// The choices that live between the two scenes (location, hero, control, player name) and the
/// PlayerPrefs keys the screens read and write.
/// </summary>
public static class GameController
{
    /// <summary>
    /// The members run 0..n-1 with no gaps: the switchers cast their index straight to the enum.
    /// </summary>
    public enum LevelTypes
    {
        AncientCemetery,
        Castle,
        DenseForest,
        Forest,
        GreenHills,
        Rockies,
        Sahara
    }
    /// <summary>
    /// The members run 0..n-1 with no gaps: the switchers cast their index straight to the enum.
    /// </summary>
    public enum CharacterTypes
    {
        Cat,
        CatThief,
        Caveman,
        Dragon,
        JellyBear,
        Knight,
        Zombie
    }
    /// <summary>
    /// Stored as 0 for NotSensor (the day/night button) and 1 for Sensor.
    /// </summary>
    public enum ControlTypes
    {
        NotSensor,
        Sensor
    }

    public static LevelTypes levelType;
    public static CharacterTypes characterType;
    public static ControlTypes controlType;
    public static string PlayerName;

    #region SaveKeys

    public static readonly string CharacterSaveKey = "CharacterSaveKey";
    public static readonly string ControlTypesSaveKey = "ControlTypesSaveKey";
    public static readonly string IsFirstEnterSaveKey = "IsFirstEnterSaveKey";
    public static readonly string LevelSaveKey = "LevelSaveKey";
    public static readonly string MusicSwitcherSaveKey = "MusicSwitcherSaveKey";
    public static readonly string PlayerNameSaveKey = "PlayerNameSaveKey";
    public static readonly string ScoreRecordSaveKey = "ScoreRecordSaveKey";
    public static readonly string ScoreSaveKey = "ScoreSaveKey";
    public static readonly string SoundSwitcherSaveKey = "SoundSwitcherSaveKey";
    public static readonly string TutorialNotSensorDoneKey = "TutorialNotSensorDoneKey";
    public static readonly string TutorialSensorDoneKey = "TutorialSensorDoneKey";
    public static readonly string newRecordSaveKey = "newRecordSaveKey";

    #endregion
}
