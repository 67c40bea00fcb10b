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
        if (_wait || input == null)
        {
            _wait = false;
            return;
        }
        if (input.IsSelectDown(0))
        {
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.OK);
            gameObject.SetActive(false);
            _eventYes.Invoke();
        }
        else if (input.IsChancelDown(0))
        {
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CANCEL);
            gameObject.SetActive(false);
            _eventCancel.Invoke();
        }
    }
}
