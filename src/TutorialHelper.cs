using UnityEngine;

/// <summary>
/// Running scene: tells LevelContentManager whether the first-run tutorial of the current control
/// type is still to be shown, and holds its hint object.
/// </summary>
public class TutorialHelper : MonoBehaviour
{
    public static bool Tutorial;
    /// <summary>
    /// While true the day/night switch ignores the player.
    /// </summary>
    public static bool BlockSwitcher;
    public static GameObject TutorialObj;
    /// <summary>
    /// The control type the tutorial started with; its done key is written when it ends.
    /// </summary>
    public static GameController.ControlTypes TutorialType;

    [SerializeField]
    private GameObject TutorialHint;

    private void Awake()
    {
        TutorialObj = TutorialHint;
        TutorialType = GameController.controlType;

        string doneKey = GameController.TutorialNotSensorDoneKey;
        if (TutorialType == GameController.ControlTypes.Sensor)
        {
            doneKey = GameController.TutorialSensorDoneKey;
        }
        Tutorial = PlayerPrefs.GetInt(doneKey, 0) == 0;

        BlockSwitcher = false;
    }
}
