using System.Collections.Generic;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// One pad's buttons read from the keyboard (pad 0 only). IsDown is pressed this frame, IsPush
    /// held; both give the same answer all frame.
    /// </summary>
    public class InputStatus
    {
        public enum KeyMap
        {
            A,
            B,
            X,
            Y,
            L1,
            R1,
            Start,
            Up,
            Down,
            Left,
            Right,
            StickLeftUp,
            StickLeftDown,
            StickLeftLeft,
            StickLeftRight,
            END
        }

        public enum StickMap
        {
            StickLeft
        }

        private static readonly KeyCode[] keys =
        {
            KeyCode.Return, KeyCode.Escape, KeyCode.X, KeyCode.Y, KeyCode.Q, KeyCode.E, KeyCode.Space,
            KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow,
            KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D
        };

        private readonly bool keyboard;
        private readonly List<KeyCode> cleared = new List<KeyCode>();

        public InputStatus(bool keyboard)
        {
            this.keyboard = keyboard;
        }

        /// <summary>
        /// The key bound to keyMap, KeyCode.None for END.
        /// </summary>
        public static KeyCode KeyOf(KeyMap keyMap)
        {
            return keyMap >= KeyMap.A && keyMap < KeyMap.END ? keys[(int)keyMap] : KeyCode.None;
        }

        private bool Live(KeyMap key)
        {
            return keyboard && KeyOf(key) != KeyCode.None && !cleared.Contains(KeyOf(key));
        }

        /// <summary>
        /// With the launcher's useTurbo, a held decide key repeats through the mod's turbo timer.
        /// </summary>
        public bool IsDown(KeyMap key)
        {
            Mod.TurboStateMachine turbo = key == KeyMap.A ? InputController.Turbo() : null;
            return Live(key) && (turbo != null ? turbo.IsDown() : Input.GetKeyDown(KeyOf(key)));
        }

        public bool IsPush(KeyMap key)
        {
            return Live(key) && Input.GetKey(KeyOf(key));
        }

        public bool IsAnyDown()
        {
            for (KeyMap key = KeyMap.A; key < KeyMap.END; key++)
            {
                if (IsDown(key))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsAnyPush()
        {
            for (KeyMap key = KeyMap.A; key < KeyMap.END; key++)
            {
                if (IsPush(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The stick from W/A/S/D: x right, y up, each -1, 0 or 1.
        /// </summary>
        public Vector2 GetAxis(StickMap stick)
        {
            return new Vector2((IsPush(KeyMap.StickLeftRight) ? 1f : 0f) - (IsPush(KeyMap.StickLeftLeft) ? 1f : 0f),
                (IsPush(KeyMap.StickLeftUp) ? 1f : 0f) - (IsPush(KeyMap.StickLeftDown) ? 1f : 0f));
        }

        /// <summary>
        /// Keys held now are ignored until they are released.
        /// </summary>
        public void RequestClear()
        {
            cleared.Clear();
            cleared.AddRange(System.Array.FindAll(keys, Input.GetKey));
        }

        internal void Update()
        {
            cleared.RemoveAll(key => !Input.GetKey(key));
        }
    }
}
