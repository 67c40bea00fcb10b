/*
 * Stores localized text rows grouped into named sheets and looks rows up by TEXT_ID. OnEnable
 * walks every sheet and row to fill a dictionary from TEXT_ID to a sheet and row Location, and
 * getParam reads through that index, so rows added after enabling are not found until the next
 * OnEnable.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class Entity_eula : ScriptableObject, IJalriviaXlsx
{
    private void OnEnable()
    {
        for (int s = 0; s < sheets.Count; s++)
        {
            for (int i = 0; i < sheets[s].list.Count; i++)
            {
                Location location = new Location(s, i);
                // A repeated TEXT_ID overwrites the earlier entry, so the last row in sheet order
                // wins; a null TEXT_ID makes the dictionary indexer throw.
                indexlist[sheets[s].list[i].TEXT_ID] = location;
            }
        }
    }

    public Dictionary<string, string> getParam(string textid, string sheetid = "")
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // Unknown ids return an empty dictionary, not null, so callers must check for a key such
        // as en before reading it.
        if (indexlist.ContainsKey(textid))
        {
            var data = sheets[indexlist[textid].sheet].list[indexlist[textid].list];
            dic["TEXT_ID"] = data.TEXT_ID;
            dic["jp"] = data.jp;
            dic["en"] = data.en;
            dic["fr"] = data.fr;
            dic["de"] = data.de;
            dic["it"] = data.it;
            dic["es"] = data.es;
            dic["tc_tw"] = data.tc_tw;
        }
        return dic;
    }

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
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
    }

    [System.Serializable]
    public class Location
    {
        public Location(int s, int l) { sheet = s; list = l; }

        public int sheet;
        public int list;
    }

    public List<Sheet> sheets = new List<Sheet>();
    Dictionary<string, Location> indexlist = new Dictionary<string, Location>();
}
