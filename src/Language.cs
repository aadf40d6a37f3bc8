/// <summary>
/// The languages Localizator holds texts and sprites for.
/// </summary>
public enum Language
{
    RUS,
    ENG
}
