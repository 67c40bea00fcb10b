using System.Collections.Generic;
using System.Linq;
using DefineEnum;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-wide rules and helpers over GlobalWork; objFade is the persistent full-screen cover.
/// </summary>
public class GlobalManager : SingletonMonoBehaviour<GlobalManager>
{
    public const int MAX_STAR_DUST = 100;
    public GameObject objFade;
    public GameObject objHUDFade;
    private static readonly int[] earthChain = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15, 16, 17, 18, 19, 21 };
    private float compareSize, compareAngle;

    public class RankingData
    {
        public int name;
        public int score;
        public int rank;
    }

    public MsgSys sMsgSys
    {
        get { return gWork.objMessage.GetComponent<MsgSys>(); }
    }

    private GlobalWork gWork
    {
        get { return GlobalWork.Instance; }
    }

    private void Start()
    {
        QualitySetting.SetWindowTitle(gWork.titleBarName);
        QualitySetting.Instance.Load();
        QualitySetting.Instance.Refresh();
    }

    /// <summary>
    /// Every mission of the Earth's unlock chain cleared at least once.
    /// </summary>
    public static bool IsAllClear(GlobalWork gWork)
    {
        return earthChain.All(m => gWork.siMission[m].u16ClearCount > 0);
    }

    /// <summary>
    /// Only missions 03, 08 and 10 have an endless stage, open once they are cleared.
    /// </summary>
    public static bool IsEternal(GlobalWork gWork, GAMEINFO_MIS mission)
    {
        return (mission == GAMEINFO_MIS.GAMEINFO_MIS_03 || mission == GAMEINFO_MIS.GAMEINFO_MIS_08 || mission == GAMEINFO_MIS.GAMEINFO_MIS_10)
            && gWork.siMission[(int)mission].u16ClearCount > 0;
    }

    /// <summary>
    /// The number of things a constellation mission asks for; 1 for other missions.
    /// </summary>
    public static int GetConstellationMaximum(GAMEINFO_MIS mission)
    {
        switch (mission)
        {
            case GAMEINFO_MIS.GAMEINFO_MIS_11: return 10;
            case GAMEINFO_MIS.GAMEINFO_MIS_12: return 30;
            case GAMEINFO_MIS.GAMEINFO_MIS_14: return 20;
            case GAMEINFO_MIS.GAMEINFO_MIS_15: return 60;
            case GAMEINFO_MIS.GAMEINFO_MIS_16: return 80;
            case GAMEINFO_MIS.GAMEINFO_MIS_18: return 22;
            default: return 1;
        }
    }

    /// <summary>
    /// Highest score first (ties keep their order); rank is 1 + the number of higher scores.
    /// </summary>
    public static List<RankingData> GetRanking(List<RankingData> list)
    {
        List<RankingData> ret = list.OrderByDescending(d => d.score).ToList();
        foreach (RankingData d in ret)
        {
            d.rank = 1 + ret.Count(o => o.score > d.score);
        }
        return ret;
    }

    /// <summary>
    /// The count suffix of the current language.
    /// </summary>
    public string GetPropUnit()
    {
        return gWork.localKingText.GetLocaliseText("UI_SYS_056", (int)gWork.language);
    }

    /// <summary>
    /// Shows the worn gift on a copy of the prince, as its UIOujiWear does.
    /// </summary>
    public void OujiEquipItem(GameObject character)
    {
        UIOujiWear wear = character.GetComponentInChildren<UIOujiWear>();
        if (wear != null)
        {
            wear.WearItem();
        }
    }

    /// <summary>
    /// Sizes the collected thing's copy for the prop camera: its radius becomes 1, turned as the
    /// original.
    /// </summary>
    public void SetCollectedPropParam(GameObject clone, GameObject original, AttachableProp prop, Camera propCamera)
    {
        float radius = prop != null && prop.f32Radius > 0f ? prop.f32Radius : 1f;
        clone.transform.localScale = Vector3.one * (1f / radius);
        clone.transform.localRotation = original.transform.rotation;
    }

    public void SetMeshFade(GameObject obj, float alpha)
    {
        foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
        {
            Color color = renderer.material.color;
            color.a = alpha;
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// Shows or hides everything drawn under obj, meshes and UI alike.
    /// </summary>
    public void SetRender(GameObject obj, bool enable)
    {
        foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = enable;
        }
        foreach (Graphic graphic in obj.GetComponentsInChildren<Graphic>(true))
        {
            graphic.enabled = enable;
        }
    }

    /// <summary>
    /// Scores a collected thing: one more of its name in dicCollectedProps[0], one more of its
    /// category in dicCollectedCategory, and the name marked as ever rolled up.
    /// </summary>
    public void sMessage(int monoControlIndex)
    {
        AttachableProp prop = gWork.monoCtrlIndex[monoControlIndex];
        if (prop == null)
        {
            return;
        }
        int nameIdx = gYm_MonoGetTrueNameIndex(prop.u16MonoNameIdx);
        Dictionary<int, int> props = gWork.dicCollectedProps[Define.PLAYER_1];
        props[nameIdx] = props.TryGetValue(nameIdx, out int count) ? count + 1 : 1;
        gWork.dicCollectedCategory[prop.u8MonoCategory] = gWork.dicCollectedCategory.TryGetValue(prop.u8MonoCategory, out count) ? count + 1 : 1;
        gWork.siGame.u8SwMonoCatch[nameIdx] = 1;
    }

    /// <summary>
    /// The monoName index for a name index; 0 (no name) outside the table.
    /// </summary>
    public int gYm_MonoGetTrueNameIndex(int monoNameIdx)
    {
        return monoNameIdx >= 0 && monoNameIdx < gWork.monoName.list.Count ? monoNameIdx : 0;
    }

    /// <summary>
    /// BGM clips are (int)BGM_M.
    /// </summary>
    public void gYm_SoundBgmReq(BGM_M bgm)
    {
        SoundController.Instance.Play(SoundController.eChannel.BGM, SoundData.eClipGroup.BGM, (int)bgm, true);
    }

    /// <summary>
    /// Lowers the BGM to half for the pause; GameManager.sVolumeDiff_End sets it back.
    /// </summary>
    public void gYm_SoundBgmPause()
    {
        SoundController.Instance.SetVolume(SoundController.eAudioMixerGroup.BGM, gWork.bgmVolume * 0.5f);
    }

    /// <summary>
    /// Adds the mission's stardust: 4 for 01-02, 6 for 03-05, 8 for 06-09, 10 for 10, else 6.
    /// </summary>
    public void UpdateStarDustCount()
    {
        int m = (int)gWork.playMission;
        int dust = m >= 1 && m <= 2 ? 4 : m >= 6 && m <= 9 ? 8 : m == 10 ? 10 : 6;
        gWork.siGame.u16StarDustCount = Mathf.Clamp(gWork.siGame.u16StarDustCount + dust, 0, MAX_STAR_DUST);
        Debug.Log("UpdateStarDustCount " + gWork.siGame.u16StarDustCount);
    }

    /// <summary>
    /// Records the new star of the mission just cleared (after the result captured the old one): its
    /// name number (otStrID), its size as the result shows it (katamariRadius[0] * 10) and its level.
    /// </summary>
    public void gYm_GameClearUpdate(bool flag)
    {
        if (flag)
        {
            SI_MISSION mission = gWork.siMission[(int)gWork.playMission];
            mission.u32CatchRanking[0] = gWork.otStrID;
            mission.u32ClearSize = (int)(gWork.katamariRadius[Define.PLAYER_1] * 10f);
            mission.u8Rating = (int)gWork.u8CurrentClearLevel;
        }
        Debug.Log("GameClearUpdate(" + flag + ")");
    }

    /// <summary>
    /// The clear level of the mission just cleared, from how far past the target it went: under
    /// 1.25 times A, 1.5 B, 2 C, else D.
    /// </summary>
    public void gYm_GameClearUpdateCurrentInfo()
    {
        float ratio = gWork.u8GameType == GI_GAMETYPE.GI_GAMETYPE_B
            ? gWork.u16CatchCountB / (float)GetConstellationMaximum(gWork.playMission)
            : gWork.katamariDiameter[Define.PLAYER_1] / Mathf.Clamp(gWork.f32ClearDiameter, 1f, float.MaxValue);
        gWork.u8CurrentClearLevel = ratio < 1.25f ? GI_CLEVEL.GI_CLEVEL_A : ratio < 1.5f ? GI_CLEVEL.GI_CLEVEL_B
            : ratio < 2f ? GI_CLEVEL.GI_CLEVEL_C : GI_CLEVEL.GI_CLEVEL_D;
        Debug.Log("ClearLevel " + gWork.u8CurrentClearLevel);
    }

    /// <summary>
    /// True while the player's camera pulls back for a growth step.
    /// </summary>
    public bool gYm_CameraCheckScaleUp(int playerNo)
    {
        Player player = gWork.player[playerNo];
        return player != null && player.GetCameraMode() == Player.eCameraMode.GAMECAM_MODE_UP;
    }

    /// <summary>
    /// The pause's size comparison: the model shown at the katamari's size (metres), turning at
    /// 30 degrees a second.
    /// </summary>
    public void gYm_KatamariCompareDisp(GameObject objAreaChange, Camera propCamera, float delta)
    {
        compareAngle += 30f * delta;
        objAreaChange.transform.localRotation = Quaternion.Euler(0f, compareAngle, 0f);
        objAreaChange.transform.localScale = Vector3.one * (compareSize / 100f);
    }

    public void gYm_KatamariCompareGetSize(int player)
    {
        compareSize = gWork.katamariDiameter[player];
    }

    /// <summary>
    /// Colours the cover, keeping its alpha.
    /// </summary>
    public void gYm_FadeSetColor(float r, float g, float b)
    {
        Image image = objFade.GetComponent<Image>();
        image.color = new Color(r, g, b, image.color.a);
    }
}
