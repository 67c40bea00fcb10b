using UnityEngine;

/// <summary>
/// The debug menu's state, present only in debug scenes: the pause menu pauses the game once when the menu
/// opens and resumes once when it closes.
/// </summary>
public class GameDebug : MonoBehaviour
{
    public static bool canDisplayFPS;

    private bool mDisplaying;
    private bool mEnableOnce;
    private bool mDisableOnce;

    public void ResetDebugMode()
    {
        mDisplaying = false;
        mEnableOnce = false;
        mDisableOnce = false;
    }

    public bool DisplaingDebugMenu()
    {
        return mDisplaying;
    }

    public bool EnableDebugModeOnce()
    {
        bool once = mEnableOnce;
        mEnableOnce = false;
        return once;
    }

    public bool DisableDebugModeOnce()
    {
        bool once = mDisableOnce;
        mDisableOnce = false;
        return once;
    }
}
