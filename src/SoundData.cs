public class SoundData
{
    /// <summary>
    /// Clip numbers of the common bank: 0 cancel, 1 decide, 2 cursor.
    /// </summary>
    public static class CommonBank
    {
        public const int CommonModeBack = 0;
        public const int CommonSelect = 1;
        public const int CommonFocus = 2;
    }

    public enum eClip
    {
        Common_Cancel = 0,
        Common_Decide = 1,
        Cursor_Move = 2,
        Common_Pause = 3
    }

    public enum eClipGroup
    {
        BGM,
        SELECT,
        CommonBank,
        GameBank
    }
}
