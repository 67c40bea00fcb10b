/*
 * Holds the game-wide state in one singleton that the stage, menu and HUD code read and write.
 * Awake creates every mission record, loads the text and thing-name tables, sizes the caught-thing
 * flags to the name table and builds the name lists. LoadMissionData must run after Awake, because
 * SetNames reads both loaded tables. It resets the mode, type, state, sizes and time from the
 * playMission row, then clears the last mission's collection counts.
 */
using System.Collections.Generic;
using DefineEnum;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-wide state, new-game values first; the tables load from Resources in Awake. Sizes per
/// player are [2]; monoCtrlIndex and activeProp hold one slot per simulation prop (4000).
/// </summary>
public class GlobalWork : SingletonMonoBehaviour<GlobalWork>
{
    public GAMEINFO_MIS playMission;
    public GAMEINFO_MODE u8GameInfoMode;
    public GAMEINFO_RESULT u8GameInfoResult;
    public GAMEINFO_STATE u8State;
    public GI_GAMETYPE u8GameType = GI_GAMETYPE.GI_GAMETYPE_N;
    public GI_GMODE u8GameMode;
    public GI_DEST u8Destination;
    public GI_CLEVEL u8CurrentClearLevel;
    public LANGUAGE language = LANGUAGE.LANGUAGE_ENGLISH;
    public int u8Pause, u8PauseEntryPlayer, u8Player, u8SwMapChange, u8SwFreeze, u8SwPauseDisable, u8SwTargetTimeNum;
    public int su8StoreFlag, s32RemainTime, s32StartRemainTime, u16CatchCountB, stepOujiGameOver, otStrID, farFadeNum, playArea;
    /// <summary>
    /// Only the first player slot starts entered; LoadMissionData sets [0] to 1 again at each
    /// mission start.
    /// </summary>
    public int[] u8Entry = { 1, 0 };
    public int[] oujiViewMode = new int[2];
    public int[] alermMode = new int[2];
    public int[] selectCharacter = { 1, 1 };
    public int[] katamariDiameterInt = new int[2];
    public bool isOujiCameraShowing, isOujiGameOver, isInitGameState, canShootingMode;
    /// <summary>
    /// GameManager.Awake takes this length for the listProp, monoCtrlIndex and activeProp arrays it
    /// makes for each stage.
    /// </summary>
    public bool[] activeProp = new bool[4000];
    public float f32ClearDiameter, f32StartDiameter, f32SeparateRatio;
    public float bgmVolume = 1f;
    public float seVolume = 1f;
    public float[] katamariRadius = new float[2];
    public float[] katamariRadiusTargetPercent = new float[2];
    public float[] katamariDiameter = new float[2];
    public string titleBarName = "Game";
    public string[] strNameMono, strNamePerson = new string[0], strNameTwins = new string[0], strNameCategory;
    public SI_GAME siGame = new SI_GAME();
    public SI_MISSION[] siMission = new SI_MISSION[(int)GAMEINFO_MIS.GAMEINFO_MIS_MAX];
    public LocalKingText localKingText;
    public Entity_monoName monoName;
    public MissionParam mission = new MissionParam();
    public Dictionary<int, int> dicCollectedCategory = new Dictionary<int, int>();
    /// <summary>
    /// One count of collected things per player; GlobalManager.sMessage only adds to [0].
    /// </summary>
    public Dictionary<int, int>[] dicCollectedProps = { new Dictionary<int, int>(), new Dictionary<int, int>() };
    public Dictionary<int, int> dicCategoryMonoID = new Dictionary<int, int>();
    public Dictionary<string, Material> dicPropMaterial = new Dictionary<string, Material>();
    public Player[] player = new Player[2];
    public HUDManager manHUD;
    public GameManager manGame;
    public PauseMenu pauseMenu;
    public FeedbackEffect feedBackEffect;
    public Camera[] camGame = new Camera[2];
    public Camera camUI, camUITop;
    public RenderTexture texRender;
    public Text[] textTimeTarget = new Text[2];
    public GameObject objMessage, objHUDTarget, objHUDTarget2, objHUDTarget3, objVsMsgArrowResult, objVsContinue;
    public GameObject[] objSceneTop = new GameObject[(int)GAMEINFO_AREA.GAMEINFO_AREA_MAX];
    public GameObject[] objVsMsgArrow;
    public Animator[] animVsScale;
    public AttachableProp[] listProp;
    /// <summary>
    /// GameManager.Awake reads this length when it makes the stage's arrays, so 4000 is the number
    /// of prop slots.
    /// </summary>
    public AttachableProp[] monoCtrlIndex = new AttachableProp[4000];
    public Vector3 gameCameraPosition;
    public Vector3 gameCameraScale = Vector3.one;
    public Quaternion gameCameraRotate = Quaternion.identity;

    private void Awake()
    {
        // Every mission slot gets a fresh record before anything reads it, since GameManager and
        // GlobalManager index siMission directly.
        for (int i = 0; i < siMission.Length; i++)
        {
            siMission[i] = new SI_MISSION();
        }
        localKingText = Resources.Load<LocalKingText>("Text/localKingText");
        monoName = Resources.Load<Entity_monoName>("Data/monoName");
        // One caught flag per entry of monoName, indexed as GlobalManager.sMessage indexes it
        // after clamping through gYm_MonoGetTrueNameIndex.
        siGame.u8SwMonoCatch = new int[monoName.list.Count];
        SetNames();
    }

    /// <summary>
    /// The message object (MsgSys + King) shown and cleared.
    /// </summary>
    public void InitObjMessage()
    {
        objMessage.SetActive(true);
        objMessage.GetComponent<MsgSys>().gYm_MessageForceEnd();
        objMessage.GetComponent<King>().gYm_KingAllKill();
    }

    /// <summary>
    /// Mission start: the playMission row of the mission table sets the mission's state, and the
    /// counts of the last mission are cleared.
    /// </summary>
    public void LoadMissionData()
    {
        MissionParam.Table table = Resources.Load<MissionParam.Table>("Data/missionParam");
        // Rows match on the enum's name. A mission with no row gets a default MissionParam:
        // GAME_TYPE GI_GAMETYPE_N, both diameters 0 and TIME 0, which means no time limit.
        mission = table.list.Find(row => row.MISSION == playMission.ToString()) ?? new MissionParam();
        u8GameInfoMode = GAMEINFO_MODE.GAMEINFO_MODE_1P;
        u8GameMode = GI_GMODE.GI_GMODE_NORMAL;
        // Enum.Parse throws if the row's GAME_TYPE is not a GI_GAMETYPE name.
        u8GameType = (GI_GAMETYPE)System.Enum.Parse(typeof(GI_GAMETYPE), mission.GAME_TYPE);
        u8State = GAMEINFO_STATE.GAMEINFO_STATE_PLAY;
        u8Entry[0] = 1;
        f32StartDiameter = mission.START_DIAMETER;
        f32ClearDiameter = mission.CLEAR_DIAMETER;
        // TIME is in seconds and the countdown is in frames, 30 to a second, ticked once per
        // Update by GameManager. For example, 300 seconds gives 9000.
        s32StartRemainTime = s32RemainTime = mission.TIME * 30;
        // With OFF, GameManager never counts s32RemainTime down, so the stage cannot time out.
        u8SwTargetTimeNum = mission.TIME > 0 ? Define.ON : Define.OFF;
        playArea = 0;
        dicCollectedCategory.Clear();
        dicCollectedProps[0].Clear();
        dicCollectedProps[1].Clear();
        dicCategoryMonoID.Clear();
        dicPropMaterial.Clear();
        // The names are rebuilt so that a language changed since Awake applies to this mission.
        SetNames();
        Debug.Log("LoadMissionData " + playMission + " " + mission.GAME_TYPE + " combine \"" + mission.COMBINE_NAME + "\"");
    }

    /// <summary>
    /// Thing and category names in the current language: strNameCategory[n] is "OT_CTG_nnn", [0]
    /// the label of an empty slot.
    /// </summary>
    private void SetNames()
    {
        // strNameMono follows monoName.list's order, so a name index picks both the name and its
        // caught flag.
        strNameMono = monoName.list.ConvertAll(param => LocalKingText.Text(param, (int)language)).ToArray();
        List<string> categories = new List<string>();
        // GetLocaliseText returns the id itself when no row has it, so the loop stops at the first
        // missing id. After OT_CTG_000 is added the count is 1, giving OT_CTG_001. With no
        // OT_CTG_000 row the array is empty.
        for (string id = "OT_CTG_000"; localKingText.GetLocaliseText(id, (int)language) != id; id = "OT_CTG_" + categories.Count.ToString("000"))
        {
            categories.Add(localKingText.GetLocaliseText(id, (int)language));
        }
        strNameCategory = categories.ToArray();
    }
}
