using UnityEngine;

/// <summary>
/// The result screen's star sizes and the new star's name.
/// </summary>
public class ResultController
{
    /// <summary>A 100, B 150, C 200, D 250 pixels square.</summary>
    public static Vector2 GetNormalStarSize(DefineEnum.GI_CLEVEL level, GlobalWork gWork)
    {
        float size = 100f + 50f * (int)level;
        return new Vector2(size, size);
    }

    /// <summary>The north-pole star: A 160, B 220, C 280 pixels square (D, 340, is set by the caller).</summary>
    public static Vector2 GetHokkyokuStarSize(DefineEnum.GI_CLEVEL level)
    {
        float size = 160f + 60f * (int)level;
        return new Vector2(size, size);
    }

    /// <summary>
    /// The star is named after the most collected category: "OT_CTG_007" sets otStrID to 7. With no
    /// category (null, or category 0) otStrID keeps its value. Returns the text "OT_STR_{otStrID:000}".
    /// </summary>
    public static string GetFallingStarName(ref int otStrID, GlobalWork gWork, string topCategoryId)
    {
        int category;
        if (topCategoryId != null && int.TryParse(topCategoryId.Substring(topCategoryId.LastIndexOf('_') + 1), out category) && category > 0)
        {
            otStrID = category;
        }
        return gWork.localKingText.GetLocaliseText("OT_STR_" + otStrID.ToString("000"), (int)gWork.language);
    }
}
