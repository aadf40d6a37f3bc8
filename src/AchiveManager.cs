using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Achievements window: shows the saved counters of heroes opened and of day and night enemies
/// avoided.
/// </summary>
public class AchiveManager : MonoBehaviour
{
    /// <summary>
    /// Unsaved means 1, since JellyBear is open from the start.
    /// </summary>
    public static readonly string OpenAllCharactersCountSaveKey = "OpenAllCharactersCountSaveKey";
    public static readonly string AvoidDayEnemyCountSaveKey = "AvoidDayEnemyCountSaveKey";
    public static readonly string AvoidNightEnemyCountSaveKey = "AvoidNightEnemyCountSaveKey";

    [SerializeField]
    private Text OpenAllCharactersCount;
    [SerializeField]
    private Text AvoidDayEnemyCount;
    [SerializeField]
    private Text AvoidNightEnemyCount;

    public void UpdateCounters()
    {
        OpenAllCharactersCount.text = PlayerPrefs.GetInt(OpenAllCharactersCountSaveKey, 1).ToString();
        AvoidDayEnemyCount.text = PlayerPrefs.GetInt(AvoidDayEnemyCountSaveKey, 0).ToString();
        AvoidNightEnemyCount.text = PlayerPrefs.GetInt(AvoidNightEnemyCountSaveKey, 0).ToString();
    }
}
