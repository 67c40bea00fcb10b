using UnityEngine;

/// <summary>
/// The debug menu, present only in debug scenes: F1 opens and closes it, and the pause menu pauses
/// the game once when it opens and resumes once when it closes.
/// </summary>
public class GameDebug : MonoBehaviour
{
    public static bool canDisplayFPS;

    private bool mDisplaying;
    private bool mEnableOnce;
    private bool mDisableOnce;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            mDisplaying = !mDisplaying;
            mEnableOnce = mDisplaying;
            mDisableOnce = !mDisplaying;
        }
    }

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
