/// <summary>
/// UiSoundEnum values are the CommonBank clip numbers.
/// </summary>
public class OujiStarManager
{
    public enum UiSoundEnum
    {
        CANCEL = 0,
        OK = 1,
        CURSOR = 2
    }
}
