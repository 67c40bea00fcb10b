/*
 * Keeps one persistent instance that waits for the window title to be known and for the native
 * handle init to succeed, then checks every frame whether the window is minimised and refreshes
 * the screen setup when a fullscreen window is restored.
 */
using System.Collections;

public class QualityCheck : SingletonMonoBehaviour<QualityCheck>
{
    void Awake()
    {
        // A second instance destroys its own object, so only the first survives scene loads.
        if (this != QualityCheck.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        StartCoroutine(IUpdate());
    }

    private IEnumerator IUpdate()
    {
        while (string.IsNullOrEmpty(GlobalWork.Instance.titleBarName))
        {
            yield return null;
        }

        while (!QualitySetting.HandleInit(GlobalWork.Instance.titleBarName))
        {
            yield return null;
        }

        bool isWindow = true;

        // isWindow goes false on minimise and returns to true on the first frame the window is no
        // longer minimised, so Refresh runs once per restore.
        while (true)
        {
            if (QualitySetting.IsMinimize())
            {
                isWindow = false;
            }

            if (!isWindow && !QualitySetting.IsMinimize())
            {
                // もしフルスクリーンだったら画面サイズは初期化する
                if (QualitySetting.Instance.IsFullScreen)
                {
                    QualitySetting.Instance.Refresh();
                }
                isWindow = true;
            }

            yield return null;
        }
    }
}
