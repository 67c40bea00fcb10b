using UnityEngine;

/// <summary>
/// A player of the stage: registers in gWork.player[playerNo], holds the prince's model (child
/// "PrinceModel") and turns its pad into the PS2 pad's trigger flags each frame.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>The camera modes the callers read, as DefineEnum.GAMECAM_MODE numbers them.</summary>
    public enum eCameraMode
    {
        GAMECAM_MODE_NORMAL = DefineEnum.GAMECAM_MODE.GAMECAM_MODE_NORMAL,
        GAMECAM_MODE_JUMP = DefineEnum.GAMECAM_MODE.GAMECAM_MODE_JUMP,
        GAMECAM_MODE_UP = DefineEnum.GAMECAM_MODE.GAMECAM_MODE_UP,
    }

    /// <summary>The jump camera's phase; END when no jump is on.</summary>
    public enum eCameraState
    {
        GC_JUMPSTAT_UP,
        GC_JUMPSTAT_STAY,
        GC_JUMPSTAT_DOWN,
        END,
    }

    public int playerNo;
    public int controllerNo;
    public eCameraMode cameraMode;
    public eCameraState cameraState = eCameraState.END;
    public bool IsJump180;
    public bool IsBrake;
    public float Jump180Time;
    public float f32Alpha = 1f;
    public MaterialPropertyBlock mpb;
    /// <summary>Whether the player's pad is connected.</summary>
    public bool isControllerOn = true;
    public bool triggerLeft1Down;
    public bool triggerBDown;
    public int u8SwChangeEffect;

    private CharacterAnimationController mAnimController;

    public MyGame.InputController input
    {
        get { return SingletonMonoBehaviour<MyGame.InputController>.Instance; }
    }

    public CharacterAnimationController CharacterAnimController
    {
        get
        {
            if (mAnimController == null)
            {
                mAnimController = GetComponent<CharacterAnimationController>();
            }
            return mAnimController;
        }
    }

    void Awake()
    {
        mpb = new MaterialPropertyBlock();
        SingletonMonoBehaviour<GlobalWork>.Instance.player[playerNo] = this;
    }

    void Update()
    {
        DoPS2ControllerSimulation();
    }

    public eCameraMode GetCameraMode()
    {
        return cameraMode;
    }

    public eCameraState GetCameraState()
    {
        return cameraState;
    }

    public GameObject GetCurrentCharacter()
    {
        Transform model = transform.Find("PrinceModel");
        return model != null ? model.gameObject : null;
    }

    /// <summary>Reads this frame's L1 and B presses into the trigger flags.</summary>
    public void DoPS2ControllerSimulation()
    {
        MyGame.InputStatus pad = input.Pad(controllerNo);
        triggerLeft1Down = pad.IsDown(MyGame.InputStatus.KeyMap.L1);
        triggerBDown = pad.IsDown(MyGame.InputStatus.KeyMap.B);
    }

    public void TriggerClear()
    {
        triggerLeft1Down = false;
        triggerBDown = false;
    }
}
