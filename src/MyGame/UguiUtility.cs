using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// A uGUI menu: Up/Down move the focus between its lines, its buttons report clicks while
    /// BlocksRaycast is true, and cancel is reported too.
    /// </summary>
    public class UguiUtility : MonoBehaviour
    {
        [SerializeField] private int _menuID;

        /// <summary>The focusable lines, top to bottom.</summary>
        [SerializeField] private GameObject[] _focusLines;

        public Action<int, GameObject, bool> OnButtonClick;
        public Action<int, int, GameObject> OnFocusChange;
        public Action<int> OnChancel;

        public bool BlocksRaycast { get; set; } = true;

        private int _focusId;

        private void Start()
        {
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                GameObject go = button.gameObject;
                button.onClick.AddListener(() =>
                {
                    if (BlocksRaycast && OnButtonClick != null)
                    {
                        OnButtonClick(_menuID, go, false);
                    }
                });
            }
        }

        private void Update()
        {
            InputController input = SingletonMonoBehaviour<InputController>.Instance;
            if (input == null)
            {
                return;
            }
            if (input.IsChancelDown(0) && OnChancel != null)
            {
                OnChancel(_menuID);
            }
            // While the menu is blocked (a change is running) the focus stays.
            int count = _focusLines == null ? 0 : _focusLines.Length;
            if (!BlocksRaycast || count == 0)
            {
                return;
            }
            int focus = UpDown(input, _focusId, count);
            if (focus != _focusId)
            {
                _focusId = focus;
                if (OnFocusChange != null)
                {
                    OnFocusChange(_menuID, _focusId, _focusLines[_focusId]);
                }
            }
        }

        /// <summary>The cursor after Up/Down on pad 0, in a ring of count lines.</summary>
        public static int UpDown(InputController input, int cursor, int count)
        {
            int move = input.Pad(0).IsDown(InputStatus.KeyMap.Up) ? count - 1 : input.Pad(0).IsDown(InputStatus.KeyMap.Down) ? 1 : 0;
            return (cursor + move) % count;
        }

        public void SetText(string objectName, string text)
        {
            foreach (Text t in GetComponentsInChildren<Text>(true))
            {
                if (t.gameObject.name == objectName)
                {
                    t.text = text;
                    return;
                }
            }
        }

        public void SetFocus(int focusId)
        {
            _focusId = focusId;
        }
    }
}
