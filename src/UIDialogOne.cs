using MyGame;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One-button dialog: decide fires Yes, cancel fires Cancel; it closes first.
/// </summary>
public class UIDialogOne : MonoBehaviour
{
    public TextMeshProUGUI textMP_description;
    public UnityEvent _eventYes = new UnityEvent();
    public UnityEvent _eventCancel = new UnityEvent();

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
            Read(input);
        }
        _wait = false;
    }

    protected virtual void Read(InputController input)
    {
        if (input.IsSelectDown(0))
        {
            Close(OujiStarManager.UiSoundEnum.OK, _eventYes);
        }
        else if (input.IsChancelDown(0))
        {
            Close(OujiStarManager.UiSoundEnum.CANCEL, _eventCancel);
        }
    }

    protected void Close(OujiStarManager.UiSoundEnum se, UnityEvent e)
    {
        OujiStarManager.PlaySe(se);
        // Closed before the event, so a listener may open a dialog again.
        gameObject.SetActive(false);
        e.Invoke();
    }
}
