using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Entry points of the native simulation library, and the two callbacks through which it reaches the simulation
/// component. C# bool goes to the library as a 4-byte int.
/// </summary>
public class SimulationNativeMethods : MonoBehaviour
{
    private const string Library = "PS2KatamariSimulation";

    private delegate void PropCollectedCallback(int monoControlIndex);
    private delegate void PlayAnimationCallback(int playerNo, int animationID, float speed, int repeat);

    // Kept in static fields so the collector leaves them alive while the library holds them.
    private static PropCollectedCallback sPropCollected;
    private static PlayAnimationCallback sPlayAnimation;
    // An exception may not unwind through the library's frames, so it waits here until Tick returns.
    private static Exception sCallbackException;

    private PS2KatamariSimulation mSimulation;

    public void Initialise(PS2KatamariSimulation sim)
    {
        mSimulation = sim;
        sPropCollected = index => Guard(() => mSimulation.LogPropCollected(index));
        sPlayAnimation = (playerNo, animationID, speed, repeat) =>
            Guard(() => mSimulation.PlayAnimation(playerNo, animationID, speed, repeat));
        SetCallbacks(sPropCollected, sPlayAnimation);
    }

    private static void Guard(Action call)
    {
        try
        {
            call();
        }
        catch (Exception e)
        {
            sCallbackException = sCallbackException ?? e;
        }
    }

    /// <summary>
    /// Steps the simulation; an exception thrown by a callback during the step is thrown again here.
    /// </summary>
    public static void Tick(float delta)
    {
        NativeTick(delta);
        Exception e = sCallbackException;
        sCallbackException = null;
        if (e != null)
        {
            ExceptionDispatchInfo.Capture(e).Throw();
        }
    }

    [DllImport(Library)]
    private static extern void SetCallbacks(PropCollectedCallback propCollected, PlayAnimationCallback playAnimation);

    [DllImport(Library, EntryPoint = "Tick")]
    private static extern void NativeTick(float delta);

    [DllImport(Library)]
    public static extern void Init(int arg0, float overrideSize, int mission);

    [DllImport(Library)]
    public static extern void SetGravity(float x, float y, float z);

    [DllImport(Library)]
    public static extern void SetDrawCollisionMesh(bool draw);

    [DllImport(Library)]
    public static extern void SetGameTime(int lapseTimeMs, int remainTime, int freeze, int changeEffect);

    [DllImport(Library)]
    public static extern int GetKatamariCatchCountB();

    [DllImport(Library)]
    public static extern int GetPropMatrices(IntPtr buffer);

    [DllImport(Library)]
    public static extern int GetPropAttached(IntPtr buffer);

    [DllImport(Library)]
    public static extern void SetShootingMode(int player, bool arg1, bool arg2);

    [DllImport(Library)]
    public static extern void SetPropStopFlag(int monoControlIndex, int stop);

    [DllImport(Library)]
    public static extern void GetMapRollMatrix(out float m00, out float m01, out float m02, out float m10, out float m11,
        out float m12, out float m20, out float m21, out float m22);
}
