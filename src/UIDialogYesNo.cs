using MyGame;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog: Left/Right choose, decide fires Yes or No, cancel fires Cancel; it closes first.
/// </summary>
public class UIDialogYesNo : MonoBehaviour
{
    public bool selectedYes = true;
    public TextMeshProUGUI textMP_description;
    public Text text_yes;
    public Text text_no;
    public UnityEvent _eventYes = new UnityEvent();
    public UnityEvent _eventNo = new UnityEvent();
    public UnityEvent _eventCancel = new UnityEvent();

    [SerializeField] private Color _color_selected = Color.white;
    [SerializeField] private Color _color_unselected = new Color(0.5f, 0.5f, 0.5f, 1f);

    private bool _wait;

    private void OnEnable()
    {
        // The press that opened the dialog is not read again.
        _wait = true;
    }

    private void Update()
    {
        InputController input = SingletonMonoBehaviour<InputController>.Instance;
        if (!_wait && input != null)
        {
            if (input.Pad(0).IsDown(InputStatus.KeyMap.Left) || input.Pad(0).IsDown(InputStatus.KeyMap.Right))
            {
                OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CURSOR);
                selectedYes = !selectedYes;
            }
            else if (input.IsSelectDown(0))
            {
                OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.OK);
                Close(selectedYes ? _eventYes : _eventNo);
                return;
            }
            else if (input.IsChancelDown(0))
            {
                OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CANCEL);
                Close(_eventCancel);
                return;
            }
        }
        _wait = false;
        text_yes.color = selectedYes ? _color_selected : _color_unselected;
        text_no.color = selectedYes ? _color_unselected : _color_selected;
    }

    private void Close(UnityEvent e)
    {
        // Closed before the event, so a listener may open a dialog again.
        gameObject.SetActive(false);
        e.Invoke();
    }
}
