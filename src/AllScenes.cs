/// <summary>
/// The scene names; nameof gives the string the scene loader takes.
/// </summary>
public enum AllScenes
{
    StartScreen,
    Running
}
