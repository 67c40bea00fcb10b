using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text table, Resources/Text/localKingText: rows of TEXT_ID plus one column per language.
/// </summary>
public class LocalKingText : ScriptableObject
{
    public List<Param> list = new List<Param>();
    private Dictionary<string, Param> index = new Dictionary<string, Param>();

    private void OnEnable()
    {
        foreach (Param param in list)
        {
            index[param.TEXT_ID] = param;
        }
    }

    /// <summary>
    /// language is (int)DefineEnum.LANGUAGE; a missing column gives English, an unknown id the id.
    /// </summary>
    public string GetLocaliseText(string textId, int language)
    {
        Param param;
        return index.TryGetValue(textId, out param) ? param.Get(language) : textId;
    }

    [System.Serializable]
    public class Param
    {
        public string TEXT_ID;
        public string jp;
        public string en;
        public string fr;
        public string de;
        public string it;
        public string es;
        public string tc_tw;

        public string Get(int language)
        {
            string[] columns = { jp, en, fr, de, it, es, tc_tw };
            return columns[language] ?? en;
        }
    }
}
