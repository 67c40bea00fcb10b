using UnityEngine;

/// <summary>
/// The prince's camera window, opened from the look-up view; the cancel key closes it.
/// </summary>
public class OujiCameraController : MonoBehaviour
{
    public GameObject window;

    private bool mShowing;

    public void Show()
    {
        mShowing = true;
        if (window != null)
        {
            window.SetActive(true);
        }
    }

    public void Hide()
    {
        mShowing = false;
        if (window != null)
        {
            window.SetActive(false);
        }
    }

    public bool Showing()
    {
        return mShowing;
    }

    void Update()
    {
        if (mShowing && SingletonMonoBehaviour<MyGame.InputController>.Instance.IsChancelDown(0))
        {
            Hide();
        }
    }
}
