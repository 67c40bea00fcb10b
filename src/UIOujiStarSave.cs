/*
 * Runs the save/load choice panel. Show checks for save data, resets the highlight to Save and
 * opens the panel. Update then reads left/right, clicks, confirm and cancel each frame, but only
 * while no dialog, slot selector or transition holds input. Confirming hands over to the slot
 * selector in the highlighted mode, and cancelling runs the hide coroutine, which gives control
 * back to the main menu. _selectedSave alone decides which relief images are lit. The two dialog
 * helpers fill in and wire the shared yes/no and one-button dialogs for callers.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIOujiStarSave : MonoBehaviour
{
    [SerializeField] private GameObject _go_saveRelief;
    [SerializeField] private GameObject _go_loadRelief;
    [SerializeField] private GameObject _go_parent;

    [SerializeField] private Image _image_loadSelected;
    [SerializeField] private Image _image_loadUnSelected;
    [SerializeField] private Image _image_saveSelected;
    [SerializeField] private Image _image_saveUnSelected;
    [SerializeField] private Image _image_back;

    [SerializeField] private SaveSlotSelector _saveSlotSelector;

    [SerializeField] private UIDialogYesNo _uiDialogYesNo;

    [SerializeField] private UIDialogOne _uiDialogOne;

    [SerializeField] private UIOujiStar _uiOujiStar;

    private OujiStarCharacter _oujiStarCharacter;

    private VSButtonClick btnClick;
    private GlobalWork _gWork;
    private MyGame.InputController _input;
    private UIInputController _uiInput;
    private UIInputController _uiInputDialog;

    /// <summary>
    /// True means Save is highlighted and false means Load; Init resets it to true on every Show.
    /// </summary>
    private bool _selectedSave = true;
    /// <summary>
    /// Set by Show from LoadSaveData; when false, neither left/right nor a click can move the
    /// highlight off Save.
    /// </summary>
    private bool _existSaveData = true;
    /// <summary>
    /// Set during the frame SelectedSaveLoad waits, so Update reads no input before the slot
    /// selector opens.
    /// </summary>
    private bool _playingAnimator;
    /// <summary>
    /// Set while StartHide runs; UpdateSelectingSaveLoad returns early so a second confirm or
    /// cancel cannot start another hide or open the selector.
    /// </summary>
    private bool isStartHide = false;

    private void Start()
    {
        _gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        _input = SingletonMonoBehaviour<MyGame.InputController>.Instance;
        _uiInput = new UIInputController(_input);
        _uiInputDialog = new UIInputController(_input);
        _go_parent.SetActive(false);
        btnClick = GetComponent<VSButtonClick>();
        Init();
    }

    private void Init()
    {
        isStartHide = false;
        _selectedSave = true;
    }

    private void Update()
    {
        // Selection input is read only while the panel is open and neither dialog, the slot
        // selector nor the confirm transition owns input.
        if (_go_parent.activeSelf && !_uiDialogOne.gameObject.activeSelf && !_uiDialogYesNo.gameObject.activeSelf &&
            !_saveSlotSelector.Showing() && !_playingAnimator)
        {
            UpdateSelectingSaveLoad();
        }
    }

    public bool Showing()
    {
        return _go_parent.activeSelf;
    }

    public void Show(OujiStarCharacter oujiStarCharacter)
    {
        // Checked on every open, so save data written since the last open enables Load.
        _existSaveData = _saveSlotSelector.LoadSaveData();
        _oujiStarCharacter = oujiStarCharacter;

        _go_parent.SetActive(true);
        Init();
        _go_saveRelief.SetActive(true);
        _go_loadRelief.SetActive(true);

        ChangeRelief(_selectedSave);

        _saveSlotSelector.Hide();

        _uiInput.Clear(this);

        _uiOujiStar.ShowGuidYesNoCancel(1);
        _uiOujiStar.SetActiveGuideLRButton(false);
    }

    public void EnableProcessOnly()
    {
        // Hides both option panels but leaves the parent active, so Showing still returns true and
        // Update can still read selection input.
        _go_saveRelief.SetActive(false);
        _go_loadRelief.SetActive(false);
    }

    public void Hide()
    {
        StartCoroutine(StartHide());
    }

    public void HideLoadEnd()
    {
        StartCoroutine(StartHide(true));
        // StartCoroutine runs StartHide up to its first yield at once, so the guide is already off
        // when SetTouchedHome is called.
        _oujiStarCharacter.SetTouchedHome();
    }

    private IEnumerator StartHide(bool canWait = false)
    {
        isStartHide = true;
        _uiOujiStar.SetActiveGuide(false);
        // Waits one frame before closing the panel and handing the main menu back.
        yield return null;
        _go_parent.SetActive(false);

        _oujiStarCharacter.EnableMainMenu();

        // Only the load-end path adds half a second before the menu guides return.
        if (canWait)
            yield return new WaitForSeconds(0.5f);
        _uiOujiStar.SetActiveGuideLRButton(true);
        _uiOujiStar.ShowGuideMenu();
        isStartHide = false;
    }

    private void UpdateSelectingSaveLoad()
    {
        int inputCount = 0;
        if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Left))
            inputCount++;
        if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Right))
            inputCount++;
        if (_input.IsSelectDown(0, true))
            inputCount++;
        if (_input.IsChancelDown(0, true))
            inputCount++;

        // Two or more of left, right, confirm and cancel in one frame count as ambiguous, and the
        // frame is ignored; for example, left plus confirm does nothing.
        if (inputCount > 1 || isStartHide)
            return;

        var isClick = false;
        if (btnClick.ClickIndex >= 0)
        {
            if (_existSaveData)
            {
                var oldSel = _selectedSave;
                // Index 0 picks Save and any other index picks Load. Clicking the option that was
                // already highlighted counts as a confirm: with Save lit, clicking index 0 gives
                // isClick true, while clicking index 1 only moves the highlight to Load.
                _selectedSave = btnClick.ClickIndex == 0 ? true : false;
                ChangeRelief(_selectedSave);
                isClick = _selectedSave == oldSel ? true : false;

                SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.CURSOR, false, 2f);
            }
            // The click is consumed in the same frame even without save data, so a stale click is
            // never applied later.
            btnClick.ClickIndex = -1;
        }

        if (_existSaveData)
        {
            if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Left) ||
                        _input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.Right))
            {
                SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.CURSOR, false, 2f);
                _selectedSave = _selectedSave ? false : true;
                ChangeRelief(_selectedSave);
            }
        }
        _uiInput.Update();

        // A repeat click confirms just like the confirm button; the slot selector then opens on
        // the next frame.
        if (_input.IsSelectDown(0, false) || isClick)
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.OK, false, 2f);
            StartCoroutine(SelectedSaveLoad());
        }
        if (_input.IsChancelDown(0, true))
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.CANCEL, false);
            Hide();
        }
    }

    private void ChangeRelief(bool selectedSave)
    {
        if (selectedSave)
        {
            _image_saveSelected.gameObject.SetActive(true);
            _image_saveUnSelected.gameObject.SetActive(false);
            _image_loadSelected.gameObject.SetActive(false);
            _image_loadUnSelected.gameObject.SetActive(true);
        }
        else
        {
            _image_saveSelected.gameObject.SetActive(false);
            _image_saveUnSelected.gameObject.SetActive(true);
            _image_loadSelected.gameObject.SetActive(true);
            _image_loadUnSelected.gameObject.SetActive(false);
        }
    }

    private IEnumerator SelectedSaveLoad()
    {
        _playingAnimator = true;

        var obj = _image_saveSelected.gameObject;
        if (!obj.activeSelf)
            obj = _image_loadSelected.gameObject;

        // Opens the slot selector one frame later, not in the frame in which the confirm was read.
        yield return null;

        // Hiding both reliefs first leaves only the slot selector showing.
        _go_saveRelief.SetActive(false);
        _go_loadRelief.SetActive(false);

        _saveSlotSelector.Show(_selectedSave);

        _playingAnimator = false;
    }

    public void ShowDialogBranch(string description, UnityAction funcYes, UnityAction funcNo,
        UnityAction funcCancel, bool selectedYes = true)
    {
        _uiDialogYesNo.selectedYes = selectedYes;
        _uiDialogYesNo.gameObject.SetActive(true);
        _uiDialogYesNo.textMP_description.text = description;

        // Button labels are fetched again for the current language on every open.
        _uiDialogYesNo.text_yes.text = _gWork.localKingText.GetLocaliseText("UI_SYS_029", (int)_gWork.language);
        _uiDialogYesNo.text_no.text = _gWork.localKingText.GetLocaliseText("UI_SYS_030", (int)_gWork.language);

        // Each event is cleared before its listener is added, so a button calls only this call's
        // callback and none left from an earlier dialog.
        _uiDialogYesNo._eventYes.RemoveAllListeners();
        _uiDialogYesNo._eventYes.AddListener(funcYes);
        _uiDialogYesNo._eventNo.RemoveAllListeners();
        _uiDialogYesNo._eventNo.AddListener(funcNo);
        _uiDialogYesNo._eventCancel.RemoveAllListeners();
        _uiDialogYesNo._eventCancel.AddListener(funcCancel);
    }

    public void ShowDialog(string description, UnityAction func, UnityAction funcCancel)
    {
        _uiDialogOne.gameObject.SetActive(true);
        _uiDialogOne.textMP_description.text = description;
        _uiDialogOne._eventYes.RemoveAllListeners();
        _uiDialogOne._eventYes.AddListener(func);
        _uiDialogOne._eventCancel.RemoveAllListeners();
        _uiDialogOne._eventCancel.AddListener(funcCancel);
    }

    public bool ShowingDialog()
    {
        return _uiDialogOne.gameObject.activeSelf || _uiDialogYesNo.gameObject.activeSelf;
    }
}
