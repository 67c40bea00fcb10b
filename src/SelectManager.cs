using DefineEnum;
using UnityEngine;

/// <summary>
/// The mission briefing scene ("Select"), and the Earth screen's records of the bear and cow
/// missions (17, 19). Name and size text ids are this project's own.
/// </summary>
public class SelectManager : MonoBehaviour
{
    public class SpecialTargetData
    {
        public string monoID;
        public string resultName;
        public string resultSize;
    }

    // In UICommon's texture order (_tex_ooguma, _tex_ousi).
    private static readonly string[] _bearIDs = new string[]
    {
        "TEDDYBEAR01_C", "BEAR01_B", "WOODYBEAR_C", "BEAR02_C", "MOUNTSIGN02_D",
        "STATUE09_E", "MANANIMAL02_D", "BEAR03_D", "BEAR04_E", "BEAR05_F"
    };

    private static readonly string[] _cowIDs = new string[]
    {
        "MILKPACK01_C", "COW01_D", "COWKANBAN_D", "PILON10_D", "ZIHANKI03_E", "COW02_E",
        "COW03_E", "MANANIMAL03_D", "PARASOL03_E", "COW04_E", "COW05_F"
    };

    public static SpecialTargetData GetBearData(int nameA)
    {
        return GetData(_bearIDs, "BEAR", nameA);
    }

    public static SpecialTargetData GetCowData(int nameA)
    {
        return GetData(_cowIDs, "COW", nameA);
    }

    private static SpecialTargetData GetData(string[] ids, string kind, int nameA)
    {
        // An index out of the table falls back to its first record, never null.
        if (nameA < 0 || nameA >= ids.Length)
        {
            nameA = 0;
        }
        SpecialTargetData data = new SpecialTargetData();
        data.monoID = ids[nameA];
        data.resultName = string.Format("UI_ERT_{0}_NAME_{1:D2}", kind, nameA);
        data.resultSize = string.Format("UI_ERT_{0}_SIZE_{1:D2}", kind, nameA);
        return data;
    }

    /// <summary>
    /// Count word for the constellation missions (the number caught is written before it).
    /// </summary>
    public static string GetConstellationUnit(GlobalWork gWork, GAMEINFO_MIS mission)
    {
        return gWork.localKingText.GetLocaliseText("UI_ERT_UNIT_" + ((int)mission).ToString("D2"), (int)gWork.language);
    }

    /// <summary>
    /// The King's briefing is not in the files: this only logs gWork.playMission.
    /// </summary>
    public void gTj_InitLecture()
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        Debug.Log("Lecture " + gWork.playMission);
    }
}
