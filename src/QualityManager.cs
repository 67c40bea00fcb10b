/*
 * Drives the quality settings screen loaded as the Quality scene. It lists each QualitySetting
 * item and lets the player step the focused line with left/right input or the per-line L/R
 * buttons, applying each step through the ISetup coroutine. isChange blocks input, focus moves and
 * raycasts while a change runs, and isSceneChange stops input after Close saves the settings and
 * unloads the scene. Item texts are rewritten on the next Update whenever redraw is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 環境設定シーンマネージャー
/// </summary>
public class QualityManager : MonoBehaviour
{
    [SerializeField]
    private MyGame.UguiUtility mainUguiUtility = null;

    [SerializeField]
    private RawImage rimgBlack = null;

    [SerializeField]
    private GameObject objLoading = null;

    /// <summary>
    /// Index of the focused settings line, set by focus changes and button clicks; left/right input
    /// applies to it.
    /// </summary>
    private int cursorLine = 0;
    private bool redraw = false;

    // カメラFoV変更用デリゲート
    public UnityEngine.Events.UnityAction funcCameraFieldOfView;

    private bool isSceneChange = false;
    private bool isChange = false;

    void Start()
    {
        objLoading.SetActive(false);

        // Routes the UI utility's click, focus and cancel events to this screen; the cancel
        // handler is empty, and the cancel button is read in Update instead.
        mainUguiUtility.OnButtonClick = ButtonClick;
        mainUguiUtility.OnFocusChange = FocusChange;
        mainUguiUtility.OnChancel = Chancel;

        for (int i = 0; i < QualitySetting.Instance.ItemMax; i++)
        {
            mainUguiUtility.SetText("TextItemExp" + i, QualitySetting.Instance.GetItemName(i));
        }
    }

    void Update()
    {
        // While a change or the scene close is in progress, all pad input is ignored.
        if (isChange || isSceneChange)
        {
            return;
        }

        // 閉じる
        if (MyGame.InputController.Instance.IsChancelDown(0))
        {
            SoundController.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank,
                SoundData.CommonBank.CommonModeBack);
            Close();
            return;
        }

        if (MyGame.InputController.Instance.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Left))
        {
            SoundController.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank,
                SoundData.CommonBank.CommonSelect);
            StartCoroutine(ISetup(cursorLine, -1));
        }
        else if (MyGame.InputController.Instance.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Right))
        {
            SoundController.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank,
                SoundData.CommonBank.CommonSelect);
            StartCoroutine(ISetup(cursorLine, 1));
        }

        // Texts are refreshed on the Update after ISetup or a click sets redraw, so the item names
        // show the new values.
        if (redraw)
        {
            for (int i = 0; i < QualitySetting.Instance.ItemMax; i++)
            {
                mainUguiUtility.SetText("TextItemExp" + i, QualitySetting.Instance.GetItemName(i));
            }
            redraw = false;
        }
    }

    private void Close()
    {
        QualitySetting.Instance.Save();

        // Raycasts stay blocked and Update stops once closing begins, so no new change can start
        // while the scene unloads.
        mainUguiUtility.BlocksRaycast = false;
        isSceneChange = true;
        SceneManager.UnloadSceneAsync("Quality");
    }

    private void Chancel(int menuID)
    {
    }

    private void FocusChange(int menuID, int focusID, GameObject obj)
    {
        // isChangeがオンの間はフォーカスが変わらないように
        if (!isChange)
        {
            SoundController.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, SoundData.CommonBank.CommonFocus);
            cursorLine = focusID;
        }
    }

    private void ButtonClick(int menuID, GameObject obj, bool longPress)
    {
        int lineNo = -1;
        int add = 0;

        // 戻る処理
        if (obj.name == "Image_icon")
        {
            Close();
            return;
        }

        if (isChange)
        {
            return;
        }

        for (int i = 0; i < QualitySetting.Instance.ItemMax; i++)
        {
            if (obj.name.StartsWith("Button" + i + "L"))
            {
                lineNo = i;
                add = -1;
                break;
            }

            if (obj.name.StartsWith("Button" + i + "R"))
            {
                lineNo = i;
                add = 1;
                break;
            }
        }

        if (lineNo >= 0)
        {
            SoundController.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank,
                SoundData.CommonBank.CommonSelect);
            cursorLine = lineNo;
            mainUguiUtility.SetFocus(lineNo);
            StartCoroutine(ISetup(cursorLine, add));
            redraw = true;
        }
    }

    private IEnumerator ISetup(int lineNo, int add)
    {
        isChange = true;

        mainUguiUtility.BlocksRaycast = false;
        if (lineNo == 1 && QualitySetting.Instance.IsWindowScreen && add < 0)
        {
            // windowからfullへ変更の際は切り替わりに一瞬時間がかかることを表現するために読み込み中の表示を追加
            objLoading.SetActive(true);

            yield return null;

            // 切り替えに時間がかかるので黒画面で隠す
            rimgBlack.gameObject.SetActive(true);
            QualitySetting.Instance.ChangeIndex(lineNo, 1); // Fullへ変更
            yield return new WaitForSeconds(0.1f);
            QualitySetting.Instance.ChangeIndex(lineNo, 1); // WindowSize変更

            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            QualitySetting.Instance.ChangeIndex(lineNo, add);
        }

        redraw = true;
        // The black cover is removed one frame after the change.
        if (rimgBlack.gameObject.activeSelf)
        {
            yield return null;
            rimgBlack.gameObject.SetActive(false);
        }

        if (objLoading.activeSelf)
        {
            objLoading.SetActive(false);
        }

        // 解像度変更は処理が不安定なので連打防止
        if (lineNo == 0 || lineNo == 1)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return null;

        // カメラFoV初期化実行
        if (funcCameraFieldOfView != null) funcCameraFieldOfView();

        mainUguiUtility.BlocksRaycast = true;
        isChange = false;
    }
}
