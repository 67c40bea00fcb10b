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

    public static void PlaySe(UiSoundEnum se)
    {
        SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)se);
    }
}
