using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The King's message window. A label's pages are the text table's rows LABEL_1, LABEL_2, ...; the
/// decide key turns the page, and after the last one the window hides and the job ends.
/// </summary>
public class MsgSys : MonoBehaviour
{
    public GameObject objFade;
    public Text textWindow;
    public int u8DelMsg;
    public float _BASE_X = 0f;
    public float _BASE_Y = -240f;
    private readonly List<string> pages = new List<string>();
    private int page;
    private bool requested;

    private void Awake()
    {
        Show();
    }

    public void gYm_MessageRequest(string label)
    {
        GlobalWork gWork = GlobalWork.Instance;
        pages.Clear();
        for (int i = 1; ; i++)
        {
            string id = label + "_" + i;
            string text = gWork.localKingText.GetLocaliseText(id, (int)gWork.language);
            if (text == id)
            {
                break;
            }
            pages.Add(text);
        }
        if (pages.Count == 0)
        {
            Debug.LogWarning("no message pages for " + label);
        }
        page = 0;
        requested = true;
        Show();
    }

    /// <summary>
    /// Define.TRUE while a page is shown.
    /// </summary>
    public int gYm_MessageCheckJob()
    {
        return page < pages.Count ? Define.TRUE : Define.FALSE;
    }

    public void gYm_MessageForceEnd()
    {
        pages.Clear();
        page = 0;
        Show();
    }

    /// <summary>
    /// Ends the message and marks the window for removal.
    /// </summary>
    public void gYm_MessageDisableReq()
    {
        gYm_MessageForceEnd();
        u8DelMsg = Define.ON;
    }

    public void sSetWndPosi(float x, float y)
    {
        textWindow.transform.localPosition = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// After every Update, so the decide press that requested a message does not also turn its
    /// first page.
    /// </summary>
    private void LateUpdate()
    {
        if (requested)
        {
            requested = false;
        }
        else if (page < pages.Count && MyGame.InputController.Instance.Pad(0).IsDown(MyGame.InputStatus.KeyMap.A))
        {
            page++;
            Show();
        }
    }

    private void Show()
    {
        bool on = page < pages.Count;
        textWindow.text = on ? pages[page] : string.Empty;
        textWindow.gameObject.SetActive(on);
    }
}
