using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the mission table, Resources/Data/missionParam. Diameters in centimetres, TIME in
/// seconds (0: no time limit).
/// </summary>
[System.Serializable]
public class MissionParam
{
    public string MISSION = string.Empty;
    public string COMBINE_NAME = string.Empty;
    public string GAME_TYPE = "GI_GAMETYPE_N";
    public int START_DIAMETER;
    public int CLEAR_DIAMETER;
    public int TIME;

    public class Table : ScriptableObject
    {
        public List<MissionParam> list = new List<MissionParam>();
    }
}
