/*
 * Bridges the native katamari simulation and the Unity props. Awake adds the native-methods
 * component, initialises the simulation and allocates two unmanaged buffers. Each DoTick passes
 * game time, advances the simulation, has it fill those buffers with prop matrices and 3-byte
 * status records, and copies both into managed arrays. UpdateMono turns the copied status bytes
 * into per-prop visibility, attachment and alpha, while the Is/Get accessors let other code read
 * the same records by prop index. Collected props are queued by LogPropCollected and shown on the
 * HUD in LateUpdate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シミュレーションのC++ dllとのやり取りを行うスクリプト
/// </summary>
public class PS2KatamariSimulation : MonoBehaviour
{
    /// <summary>カタマリの大きさ</summary>
    private float mKatamariScale = 1.75f;
    public float KatamariScale { get { return mKatamariScale; } }

    /// <summary>回収した小物の管理番号を格納</summary>
    public List<int> mCollectedProps = new List<int>();
    /// <summary>プロパティNativeメソッド</summary>
    public SimulationNativeMethods NativeMethod { get { return mNativeMethods; } }

    /// <summary>HUD管理</summary>
    [SerializeField]
    public HUDManager[] HUDManager;

    [SerializeField]
    private bool DrawCollisionMesh;
    private bool mLastDrawCollisionMesh;

    private SimulationNativeMethods mNativeMethods = null;
    private Vector3 mTargetVelocity;
    /// <summary>
    /// Capacity of the unmanaged buffers and their managed copies; the prop counts the simulation
    /// reports must stay within it for the copies to fit.
    /// </summary>
    private const int maxPropCount = 4000;

    private Matrix4x4[] mPropMatricies = new Matrix4x4[maxPropCount];
    /// <summary>
    /// Unmanaged block sized for maxPropCount matrices, filled by the native GetPropMatrices call
    /// and freed in OnDestroy.
    /// </summary>
    private IntPtr mPropMatriciesRaw;
    /// <summary>
    /// Three bytes per prop: byte 0 is a bit field (0x01 attached, 0x02 collectable, 0x04
    /// sub-objects, 0x08 stopped, 0x10 display, 0x20 name change), byte 1 is the animation number,
    /// and byte 2 is an alpha from 0 to 255.
    /// </summary>
    private byte[] mPropStatus = new byte[maxPropCount * 3];
    private IntPtr mPropStatusRaw;

    private float mInitialKatamariSize = 2.5f;
    private Vector3 Gravity = new Vector3(0, -1.0f, 0);
    [SerializeField]
    private float OverrideSize = -1.0f;

    /// <summary>
    /// Reference point for the millisecond game time sent on each DoTick; it is static, so all
    /// instances share it and each Start resets it.
    /// </summary>
    static DateTime initTime = default(DateTime);

    int autoPilotStartUpFrames = 0;

    /// <summary>グローバルワーク</summary>
    GlobalWork gWork;
    /// <summary>グローバルマネージャー</summary>
    GlobalManager gMan;

    void Start()
    {
        // Start runs after Awake, so the native side has already been initialised when gravity is
        // set.
        SimulationNativeMethods.SetGravity(Gravity.x, Gravity.y, Gravity.z);
        AttachableProp.mSimulation = this;

        initTime = DateTime.UtcNow;

        mLastDrawCollisionMesh = false;
    }

    void Awake()
    {
        gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        gMan = SingletonMonoBehaviour<GlobalManager>.Instance;

        // The native wrapper is added as a component on this object and given this instance before
        // the static Init, which takes the mission from the global work.
        mNativeMethods = gameObject.AddComponent<SimulationNativeMethods>();
        mNativeMethods.Initialise(this);
        SimulationNativeMethods.Init(0, OverrideSize, (int)gWork.playMission);
        SimulationNativeMethods.SetDrawCollisionMesh(DrawCollisionMesh);

        // Both buffers are sized once for the maximum count and reused on every tick; a 64-byte
        // Matrix4x4 gives 256,000 bytes for 4000 props.
        int size = Marshal.SizeOf(typeof(Matrix4x4)) * maxPropCount;
        mPropMatriciesRaw = Marshal.AllocHGlobal(size);

        size = Marshal.SizeOf(typeof(byte)) * maxPropCount * 3;
        mPropStatusRaw = Marshal.AllocHGlobal(size);
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        // Releases both unmanaged buffers and clears the static back-reference that props use.
        Marshal.FreeHGlobal(mPropStatusRaw);
        Marshal.FreeHGlobal(mPropMatriciesRaw);
        AttachableProp.mSimulation = null;
    }

    public void UpdateMono()
    {
        // Nothing is done until the global prop list exists.
        if (gWork.listProp == null)
        {
            return;
        }

        // 最大数分
        int maxPropSize = gWork.listProp.Length;

        // マップ変更検知フラグ
        bool isChangedStatusMud = (gWork.u8SwMapChange != 0);

        // 遠景フェード数リセット
        gWork.farFadeNum = 0;

        for (int i = 0; i < maxPropSize; i++)
        {
            if (!gWork.activeProp[i])
            {
                continue;
            }

            var prop = gWork.listProp[i];

            // ステータス
            int propSim = mPropStatus[(i * 3)];
            // カタマリに付着しているか
            bool attach = ((propSim & 0x01) != 0);
            // 強制表示、表示フラグ
            bool isDisp = false;
            isDisp = ((propSim & 0x10) != 0);

            // マップ変更中で停止フラグがオフなら強制表示
            if (isChangedStatusMud && (propSim & 0x08) == 0)
            {
                // During a map change, every prop without the stopped bit (0x08) is forced visible
                // and marked as forced on the prop itself.
                prop.isForceDisp = true;
                isDisp = true;
            }

            // 表示非表示フラグが関与しなかった場合は何もしない
            if (!isDisp && !prop.isDisp)
            { continue; }

            // α関連処理
            // カタマリ付着中ではない時にステータスを取得する
            float alpha = 1.0f;
            // Attached props always keep alpha 1; only loose props use the fade byte.
            if (!attach)
            {
                float vision = mPropStatus[(i * 3) + 2];
                // A value of 255 means fully opaque and leaves alpha at 1. Otherwise 128 gives
                // about 0.50, and 2 gives about 0.0078, which is at or below 0.01, so the prop is
                // hidden and its far fade-in is cleared; 3 gives about 0.0118 and stays visible.
                if (vision != 255)
                {
                    alpha = vision / 255f;
                    if (alpha <= 0.01f)
                    {
                        // ほぼ透明なので表示しない
                        isDisp = false;
                        prop.isFarFadeIn = false;
                    }
                }
            }

            // The prop also receives the raw status byte, so it can test further bits itself.
            prop.UpdateMono(isDisp, attach, alpha, propSim);
        }
    }

    public void DoTick(float delta)
    {
        // Milliseconds since Start, truncated to int.
        int lapseTime = (int)(DateTime.UtcNow - initTime).TotalMilliseconds;

        // Game time is not passed to the simulation in ending mode, but Tick still runs.
        if (gWork.u8GameMode != DefineEnum.GI_GMODE.GI_GMODE_ENDING)
        {
            SimulationNativeMethods.SetGameTime(lapseTime, gWork.s32RemainTime, (gWork.u8SwFreeze == 0) ? 0 : 1,
                gWork.player[Define.PLAYER_1].u8SwChangeEffect);
        }
        SimulationNativeMethods.Tick(delta);

        // 999 acts as a stop value: once the count holds it, the simulation's count no longer
        // overwrites it.
        if (gWork.u16CatchCountB != 999)
        {
            gWork.u16CatchCountB = SimulationNativeMethods.GetKatamariCatchCountB();
        }

        // Each native call fills its unmanaged buffer and returns how many props it wrote, and
        // that count limits how much is copied into the managed arrays.
        int propCount = SimulationNativeMethods.GetPropMatrices(mPropMatriciesRaw);
        UpdatePropMatricies(propCount);
        propCount = SimulationNativeMethods.GetPropAttached(mPropStatusRaw);
        UpdatePropAttachedData(propCount);
    }

    public void LateUpdate()
    {
        // In versus mode the queue is neither shown nor cleared here. Otherwise only the most
        // recently collected prop reaches the first HUD, and the frame's other entries are
        // dropped.
        if (gWork.u8GameInfoMode != DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS &&
            mCollectedProps.Count > 0)
        {
            HUDManager[0].ShowCollectedProp(mCollectedProps[mCollectedProps.Count - 1]);
            mCollectedProps.Clear();
        }
    }

    float[] destination;
    const int floatCount = 16;

    /// <summary>
    /// 情報の更新
    /// </summary>
    /// <param name="propCount"></param>
    public void UpdatePropMatricies(int propCount)
    {
        // The float buffer is allocated on first use, and again only if an existing one holds
        // fewer than 16 floats for each of maxPropCount props.
        bool flg = true;
        // 上限チェック
        if (destination != null)
        {
            if (destination.Length >= floatCount * maxPropCount)
            {
                flg = false;
            }
        }
        if (flg)
        {
            destination = new float[floatCount * maxPropCount];
        }
        IntPtr pSt = new IntPtr(mPropMatriciesRaw.ToInt64());
        // Copies 16 floats per reported prop, so 10 props copy 160 floats; entries past that keep
        // their earlier values.
        Marshal.Copy(pSt, destination, 0, floatCount * propCount);
    }

    public void UpdatePropAttachedData(int propCount)
    {
        IntPtr pSt = new IntPtr(mPropStatusRaw.ToInt64());
        // Copies three status bytes per reported prop into the managed array that UpdateMono and
        // the accessors read.
        Marshal.Copy(pSt, mPropStatus, 0, propCount * 3);
    }

    public void GetPropMatrixFromSimulation(int monoControlIndex, out Matrix4x4 propMatricies)
    {
        // Each prop occupies 16 consecutive floats, so prop 5 starts at float 80.
        // UpdatePropMatricies must have run so the buffer exists, and an index past the buffer
        // yields a zero matrix.
        int dressiPos = monoControlIndex * floatCount;
        if (dressiPos >= destination.Length)
        {
            propMatricies = Matrix4x4.zero;
            return;
        }

        // The record's first four floats are skipped and row 0 is zeroed. Rows 1 to 3 take floats
        // 4-6, 8-10 and 12-14 (84-86, 88-90 and 92-94 for prop 5), and the fourth column,
        // including m33, is set to 0.
        propMatricies.m00 = 0;
        dressiPos++;
        propMatricies.m01 = 0;
        dressiPos++;
        propMatricies.m02 = 0;
        dressiPos++;
        dressiPos++;
        propMatricies.m03 = 0;

        propMatricies.m10 = destination[dressiPos++];
        propMatricies.m11 = destination[dressiPos++];
        propMatricies.m12 = destination[dressiPos++];
        dressiPos++;
        propMatricies.m13 = 0;

        propMatricies.m20 = destination[dressiPos++];
        propMatricies.m21 = destination[dressiPos++];
        propMatricies.m22 = destination[dressiPos++];
        dressiPos++;
        propMatricies.m23 = 0;

        propMatricies.m30 = destination[dressiPos++];
        propMatricies.m31 = destination[dressiPos++];
        propMatricies.m32 = destination[dressiPos++];
        propMatricies.m33 = 0;
    }

    /// <summary>
    /// Each flag accessor tests one bit of byte 0 in the prop's record from the last copied status.
    /// </summary>
    public bool IsAttachedToKatamari(int monoControlIndex)
    {
        bool attach = ((mPropStatus[(monoControlIndex * 3)] & 0x01) != 0);
        return attach;
    }
    public bool IsPropCollectable(int monoControlIndex)
    {
        bool coll = ((mPropStatus[(monoControlIndex * 3)] & 0x02) != 0);
        return coll;
    }
    public bool PropHasSubObjects(int monoControlIndex)
    {
        bool sub = ((mPropStatus[(monoControlIndex * 3)] & 0x04) != 0);
        return sub;
    }
    public bool IsPropStop(int monoControlIndex)
    {
        bool stop = ((mPropStatus[(monoControlIndex * 3)] & 0x08) != 0);
        return stop;
    }
    public bool IsPropDispOff(int monoControlIndex)
    {
        bool dispOff = ((mPropStatus[monoControlIndex * 3] & 0x10) != 0);
        return dispOff;
    }

    public bool IsPropChangeName(int monoControlIndex)
    {
        bool changeName = ((mPropStatus[monoControlIndex * 3] & 0x20) != 0);
        return changeName;
    }

    public int GetPropAnimationNo(int monoControlIndex)
    {
        // Byte 1 of the record, 0 to 255.
        int anime = (int)(mPropStatus[(monoControlIndex * 3) + 1]);
        return anime;
    }

    /// <summary>
    /// 小物表示のα値取得
    /// </summary>
    /// <param name="monoControlIndex"></param>
    /// <returns></returns>
    public float GetPropAlphaRatio(int monoControlIndex)
    {
        // Byte 2 scaled to 0..1, so 255 gives 1; unlike UpdateMono, this ignores attachment.
        float alpha = (float)(mPropStatus[(monoControlIndex * 3) + 2]) / 255f;
        return alpha;
    }

    public void LogPropCollected(int monoControlIndex)
    {
        // An index of -1 is ignored; any other index is queued for the HUD and passed on for
        // scoring.
        if (monoControlIndex != -1)
        {
            mCollectedProps.Add(monoControlIndex);
            // スコア計算
            gMan.sMessage(monoControlIndex);
        }
    }

    public void PlayAnimation(int playerNo, int animationID, float speed, int repeat)
    {
        Player player = gWork.player[playerNo];
        // Does nothing when the player slot or its animation controller is missing; the numeric id
        // is cast straight to the motion enum.
        if (player != null && player.CharacterAnimController != null)
        {
            player.CharacterAnimController.PlayAnimation(
                (DefineEnum.OUJI_MOT)animationID, speed, repeat);
        }
    }
}
