using System.Collections.Generic;

public static class StringHelper
{
    /// <summary>
    /// size is in tenths of a millimetre: 650000 gives m 65, cm 0, mm 0.
    /// </summary>
    public static Dictionary<string, int> GetDiplayKatariSizeUnit(int size)
    {
        if (size < 0)
        {
            size = 0;
        }
        return new Dictionary<string, int> { { "m", size / 10000 }, { "cm", size / 100 % 100 }, { "mm", size / 10 % 10 } };
    }

    /// <summary>
    /// "{m}m{cm}cm{mm}mm", without the metres when they are 0. gWork may be null.
    /// </summary>
    public static string ConvertSizeToString(Dictionary<string, int> sizeUnit, GlobalWork gWork)
    {
        string text = sizeUnit["cm"] + "cm" + sizeUnit["mm"] + "mm";
        return sizeUnit["m"] > 0 ? sizeUnit["m"] + "m" + text : text;
    }

    public static string ConvertSizeToStringNoSize(Dictionary<string, int> sizeUnit)
    {
        return ConvertSizeToString(sizeUnit, null);
    }
}
