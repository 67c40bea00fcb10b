/*
 * Adds a second answer to the one-button dialog. Read checks Left or Right first, then decide, and
 * passes any other input to the base Read, where only cancel can still act. LateUpdate then
 * recolours both labels from selectedYes, after that frame's input has been read.
 */
using MyGame;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog: Left/Right choose, decide fires Yes or No, cancel fires Cancel; it closes first.
/// </summary>
public class UIDialogYesNo : UIDialogOne
{
    /// <summary>
    /// Neither class resets this field, so a reopened dialog starts on the last choice.
    /// </summary>
    public bool selectedYes = true;
    public Text text_yes;
    public Text text_no;
    public UnityEvent _eventNo = new UnityEvent();

    [SerializeField] private Color _color_selected = Color.white;
    [SerializeField] private Color _color_unselected = new Color(0.5f, 0.5f, 0.5f, 1f);

    protected override void Read(InputController input)
    {
        if (input.Pad(0).IsDown(InputStatus.KeyMap.Left) || input.Pad(0).IsDown(InputStatus.KeyMap.Right))
        {
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CURSOR);
            selectedYes = !selectedYes;
        }
        else if (input.IsSelectDown(0))
        {
            Close(OujiStarManager.UiSoundEnum.OK, selectedYes ? _eventYes : _eventNo);
        }
        else
        {
            base.Read(input);
        }
    }

    private void LateUpdate()
    {
        text_yes.color = selectedYes ? _color_selected : _color_unselected;
        text_no.color = selectedYes ? _color_unselected : _color_selected;
    }
}
