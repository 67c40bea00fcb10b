using System.Linq;
using UnityEngine;

/// <summary>
/// The text table, Resources/Text/localKingText: Entity_eula's sheets of TEXT_ID plus one column per language.
/// </summary>
public class LocalKingText : Entity_eula
{
    /// <summary>
    /// language is (int)DefineEnum.LANGUAGE; a missing column gives English, an unknown id the id.
    /// </summary>
    public string GetLocaliseText(string textId, int language)
    {
        Param row = sheets.SelectMany(sheet => sheet.list).LastOrDefault(param => param.TEXT_ID == textId);
        return row == null ? textId : Text(row, language);
    }

    /// <summary>
    /// The row's column for language, or English when it has none.
    /// </summary>
    public static string Text(Param param, int language)
    {
        string[] columns = { param.jp, param.en, param.fr, param.de, param.it, param.es, param.tc_tw };
        return columns[language] ?? param.en;
    }
}
