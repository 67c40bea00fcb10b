/*
 * The save panel's slot list. Show reads every slot file into _slots and draws one line per slot.
 * Update moves the cursor with Up/Down and, on decide, opens a yes/no dialog through
 * UIOujiStarSave: yes runs WriteSlot or ReadSlotIntoGame, no runs Refresh. A save serialises the
 * live siGame and siMission array as UTF-8 JSON, and a load parses the file and copies it field by
 * field into GlobalWork's existing records. Cancel closes both this list and the save panel.
 */
using System;
using System.Reflection;
using System.Text;
using LitJson;
using MyGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The save panel's slot list. A save writes GlobalWork's siGame and every siMission to the chosen
/// slot's file as JSON, a load reads them back; both after the yes/no dialog. Dialog and title text
/// ids (UI_SAVE_*, UI_LOAD_*) are this project's own.
/// </summary>
public class SaveSlotSelector : MonoBehaviour
{
    /// <summary>
    /// The JSON shape of one slot file; ReadSlot accepts it only when both fields were read.
    /// </summary>
    public class SlotData
    {
        public SI_GAME siGame;
        public SI_MISSION[] siMission;
    }

    [SerializeField] private GameObject _go_root;
    [SerializeField] private Text _text_mode;
    [SerializeField] private Text[] _text_slot;
    [SerializeField] private Color _color_selected = Color.white;
    [SerializeField] private Color _color_unselected = new Color(0.5f, 0.5f, 0.5f, 1f);
    [SerializeField] private UIOujiStarSave _uiOujiStarSave;

    /// <summary>
    /// One entry per slot text line, null for a missing or unreadable file.
    /// </summary>
    private SlotData[] _slots;
    private bool _isSave;
    private int _cursor;
    /// <summary>
    /// Set whenever a dialog is opened, so the first Update after the dialog closes returns early.
    /// </summary>
    private bool _afterDialog;

    private static string SlotFileName(int slot)
    {
        // Slot 0 gives "save_slot0.dat".
        return "save_slot" + slot + ".dat";
    }

    /// <summary>
    /// Reads every slot file; true when at least one holds data.
    /// </summary>
    public bool LoadSaveData()
    {
        // Sized from _text_slot so that slot indices and text lines match.
        _slots = new SlotData[_text_slot.Length];
        bool exist = false;
        for (int i = 0; i < _slots.Length; i++)
        {
            _slots[i] = ReadSlot(i);
            exist |= _slots[i] != null;
        }
        return exist;
    }

    public void Show(bool isSave)
    {
        _isSave = isSave;
        _cursor = 0;
        _afterDialog = false;
        // Show rebuilds _slots before Refresh, which indexes it.
        LoadSaveData();
        _text_mode.text = Localise(isSave ? "UI_SAVE_TITLE" : "UI_LOAD_TITLE");
        _go_root.SetActive(true);
        Refresh();
    }

    public bool Showing()
    {
        return _go_root.activeSelf;
    }

    public void Hide()
    {
        _go_root.SetActive(false);
    }

    private void Update()
    {
        InputController input = SingletonMonoBehaviour<InputController>.Instance;
        if (!_go_root.activeSelf || _slots == null || input == null || _uiOujiStarSave.ShowingDialog())
        {
            return;
        }
        // The frame a dialog closed in still holds its decide press.
        if (_afterDialog)
        {
            _afterDialog = false;
            return;
        }
        // The cursor wraps around: with 3 slots, Up from 0 gives (0 + 2) % 3 = 2.
        int cursor = UguiUtility.UpDown(input, _cursor, _text_slot.Length);
        if (cursor != _cursor)
        {
            _cursor = cursor;
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CURSOR);
            Refresh();
        }
        else if (input.IsSelectDown(0))
        {
            // Loading an empty slot is ignored without a sound.
            if (!_isSave && _slots[_cursor] == null)
            {
                return;
            }
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.OK);
            _afterDialog = true;
            // The cast gives the conditional one delegate type for both method groups. The last
            // two callbacks only redraw the list.
            _uiOujiStarSave.ShowDialogBranch(Localise(_isSave ? "UI_SAVE_CONFIRM" : "UI_LOAD_CONFIRM"),
                _isSave ? (UnityEngine.Events.UnityAction)WriteSlot : ReadSlotIntoGame, Refresh, Refresh);
        }
        else if (input.IsChancelDown(0))
        {
            OujiStarManager.PlaySe(OujiStarManager.UiSoundEnum.CANCEL);
            Close();
        }
    }

    private void Refresh()
    {
        for (int i = 0; i < _text_slot.Length; i++)
        {
            string summary = Localise("UI_SAVE_EMPTY");
            if (_slots[i] != null)
            {
                // Counts the missions with at least one clear, so two cleared missions show as "1
                // 2 " followed by the cleared text for slot 0.
                int cleared = 0;
                foreach (SI_MISSION m in _slots[i].siMission)
                {
                    cleared += m != null && m.u16ClearCount > 0 ? 1 : 0;
                }
                summary = cleared + " " + Localise("UI_SAVE_CLEARED");
            }
            _text_slot[i].text = (i + 1) + "  " + summary;
            _text_slot[i].color = i == _cursor ? _color_selected : _color_unselected;
        }
    }

    private void WriteSlot()
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        SlotData data = new SlotData();
        // These are the live objects and not copies; they are serialised at once.
        data.siGame = gWork.siGame;
        data.siMission = gWork.siMission;
        byte[] bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(data));
        FileManager.Instance.Write(FileManager.SaveTemporaryPath, SlotFileName(_cursor), bytes, 0, 0, 0);
        // Reads the file back, so the list shows what was actually written.
        _slots[_cursor] = ReadSlot(_cursor);
        Refresh();
        _afterDialog = true;
        _uiOujiStarSave.ShowDialog(Localise("UI_SAVE_DONE"), Close, Close);
    }

    private void ReadSlotIntoGame()
    {
        SlotData data = ReadSlot(_cursor);
        if (data != null)
        {
            GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
            // Copies into the existing objects instead of replacing them, so their array lengths
            // stay. Missions beyond the shorter of the two arrays are left as they are.
            gWork.siGame = (SI_GAME)CopyFields(data.siGame, gWork.siGame ?? new SI_GAME());
            for (int i = 0; i < gWork.siMission.Length && i < data.siMission.Length; i++)
            {
                if (data.siMission[i] != null)
                {
                    gWork.siMission[i] = (SI_MISSION)CopyFields(data.siMission[i], gWork.siMission[i] ?? new SI_MISSION());
                }
            }
        }
        // The list closes after a load even when the slot could not be read.
        Hide();
        _uiOujiStarSave.HideLoadEnd();
    }

    private void Close()
    {
        Hide();
        _uiOujiStarSave.Hide();
    }

    private static SlotData ReadSlot(int slot)
    {
        byte[] bytes = FileManager.Instance.Read(FileManager.SaveTemporaryPath, SlotFileName(slot), 0, 0);
        if (bytes == null)
        {
            return null;
        }
        try
        {
            SlotData data = JsonMapper.ToObject<SlotData>(Encoding.UTF8.GetString(bytes));
            // A file that parses but lacks either part counts as empty.
            return data.siGame != null && data.siMission != null ? data : null;
        }
        catch (Exception e)
        {
            // Any parse failure is logged and the slot is treated as empty.
            Debug.LogWarning("Save slot " + slot + " unreadable: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Copies the public fields present in the file; arrays keep their own length.
    /// </summary>
    private static object CopyFields(object from, object to)
    {
        // Fields are taken from the target's type, so from must be of the same type (both callers
        // pass matching types).
        foreach (FieldInfo f in to.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(from);
            Array dst = f.GetValue(to) as Array;
            if (value is Array src && dst != null)
            {
                // Arrays are copied element by element up to the shorter length: a 10-entry
                // u8ItemList in the file fills the first 10 of 15 and leaves the rest.
                Array.Copy(src, dst, Math.Min(src.Length, dst.Length));
            }
            else if (value != null)
            {
                // Null values, such as a field missing from the file, leave the target's value in
                // place.
                f.SetValue(to, value);
            }
        }
        return to;
    }

    private string Localise(string id)
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        return gWork.localKingText.GetLocaliseText(id, (int)gWork.language);
    }
}
