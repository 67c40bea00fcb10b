using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage's manager: registers in gWork.manGame with the stage's camera and scene top, ticks the
/// scene's simulation and counts the stage's time down every frame, commits the mission's result and
/// keeps the music volume while paused.
/// </summary>
public class GameManager : MonoBehaviour
{
    public HUDController hudController;
    /// <summary>Non-zero while the screen blur runs (versus mode refuses to pause then).</summary>
    public int sScrBlurSw;
    public bool isEndingKinoko;
    public Camera camGame;
    public GameObject objSceneTop;

    private GlobalWork gWork;
    private PS2KatamariSimulation mSimulation;
    private DefineEnum.IDX_DLL mDllRequest;
    private bool mSeLowered;

    void Awake()
    {
        gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        gWork.manGame = this;
        gWork.camGame[0] = camGame;
        gWork.objSceneTop[gWork.playArea] = objSceneTop;
        // The stage's props register themselves into empty slots as they start.
        gWork.listProp = new AttachableProp[gWork.monoCtrlIndex.Length];
        gWork.monoCtrlIndex = new AttachableProp[gWork.listProp.Length];
        gWork.activeProp = new bool[gWork.listProp.Length];
    }

    void Update()
    {
        if (mSimulation == null)
        {
            mSimulation = FindObjectOfType<PS2KatamariSimulation>();
        }
        if (mSimulation != null)
        {
            mSimulation.DoTick(Time.deltaTime);
            mSimulation.UpdateMono();
        }
        // The time runs in frames while the stage plays (the ending keeps no time, as DoTick); at 0 the stage
        // leaves play (no pause while it fades) and ends as the return dialog's Yes ends it.
        if (gWork.u8State == DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_PLAY && gWork.u8GameMode != DefineEnum.GI_GMODE.GI_GMODE_ENDING
            && gWork.u8Pause == Define.OFF && gWork.u8SwFreeze == Define.OFF && gWork.u8SwTargetTimeNum == Define.ON
            && gWork.s32RemainTime > 0 && --gWork.s32RemainTime == 0)
        {
            gWork.u8State = DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_GAMEOVER;
            gWork.pauseMenu.StartCoroutine(gWork.pauseMenu.GoToOujiStar());
        }
        // The stage keeps nothing more at a clear, so its after-work is done at once.
        gWork.su8StoreFlag = Define.OFF;
        if (gWork.u8State == DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_EXIT)
        {
            gWork.u8State = DefineEnum.GAMEINFO_STATE.GAMEINFO_STATE_PLAY;
            GameBreak.isStarDust = false;
            SceneManager.LoadScene("UI_GameBreak");
        }
    }

    /// <summary>
    /// Commits the finished mission: one more clear of it, and for a constellation mission its best
    /// count. The star's record stays until the result screen has shown the old one.
    /// </summary>
    public void sSetFlags()
    {
        SI_MISSION mission = gWork.siMission[(int)gWork.playMission];
        mission.u16ClearCount++;
        if (gWork.u8GameType == DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B)
        {
            mission.u16CatchCount_B = Mathf.Max(mission.u16CatchCount_B, gWork.u16CatchCountB);
        }
        Debug.Log("SetFlags " + gWork.playMission + " clears " + mission.u16ClearCount);
    }

    /// <summary>Puts the music (and the effects, if the versus pause lowered them) back to their set volume.</summary>
    public void sVolumeDiff_End()
    {
        SoundController sound = SingletonMonoBehaviour<SoundController>.Instance;
        sound.SetVolume(SoundController.eAudioMixerGroup.BGM, gWork.bgmVolume);
        if (mSeLowered)
        {
            sound.SetVolume(SoundController.eAudioMixerGroup.SE, gWork.seVolume);
            mSeLowered = false;
        }
    }

    /// <summary>The versus pause halves the music (bgm ON) and the effects (se ON) while sw is ON; OFF ends it.</summary>
    public void gYm_VsDispRequestVolumeDiff(int bgm, int se, int sw)
    {
        if (sw == Define.OFF)
        {
            sVolumeDiff_End();
            return;
        }
        SoundController sound = SingletonMonoBehaviour<SoundController>.Instance;
        if (bgm == Define.ON)
        {
            sound.SetVolume(SoundController.eAudioMixerGroup.BGM, gWork.bgmVolume * 0.5f);
        }
        if (se == Define.ON)
        {
            sound.SetVolume(SoundController.eAudioMixerGroup.SE, gWork.seVolume * 0.5f);
            mSeLowered = true;
        }
    }

    /// <summary>Asks for the part of the game to go to when this one exits.</summary>
    public void gNp_DllRequest(DefineEnum.IDX_DLL dll)
    {
        mDllRequest = dll;
    }

    /// <summary>Leaves the stage for the requested part: the select (the only one) is the main menu.</summary>
    public void gNp_DllExit()
    {
        SceneManager.LoadScene("UI_MainMenu");
    }
}
