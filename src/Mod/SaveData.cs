/*
 * Launcher settings read from XML; missing mod options default to ModConfigValues.DEFAULT.
 */
namespace Mod
{
    public class SaveData
    {
        public int? windowX;
        public int? windowY;
        public int? language;
        public ModConfigValues rtaModOptions = ModConfigValues.DEFAULT;
    }
}
