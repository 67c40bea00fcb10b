using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Keyboard map: arrows Up/Down/Left/Right, W/A/S/D the left stick, Return decide (A), Escape
    /// cancel (B), X, Y, Space Start, Q/E L1/R1. Pad 0 is the keyboard; pad 1 has no keys.
    /// </summary>
    public class InputController : SingletonMonoBehaviour<InputController>
    {
        public enum eKeyboradInputType
        {
            Default
        }

        private readonly InputStatus[] pads = { new InputStatus(true), new InputStatus(false) };

        public InputStatus Pad(int no)
        {
            return pads[no];
        }

        /// <summary>
        /// The second argument changes nothing here.
        /// </summary>
        public bool IsSelectDown(int no, bool arg = false)
        {
            return Pad(no).IsDown(InputStatus.KeyMap.A);
        }

        public bool IsChancelDown(int no, bool arg = false)
        {
            return Pad(no).IsDown(InputStatus.KeyMap.B);
        }

        public bool IsChancel(int no, bool arg)
        {
            return IsChancelDown(no, arg);
        }

        /// <summary>
        /// The icon of the key bound to keyMap, named after the key; null for END.
        /// </summary>
        public Texture GetIconTextureKeyboard(InputStatus.KeyMap keyMap, eKeyboradInputType type)
        {
            KeyCode key = InputStatus.KeyOf(keyMap);
            return key == KeyCode.None ? null : Resources.Load<Texture>("Keyboard/" + key);
        }

        /// <summary>
        /// The mod's turbo timer while the launcher's useTurbo is on, else null.
        /// </summary>
        internal static Mod.TurboStateMachine Turbo()
        {
            Mod.ModManager mod = Mod.ModManager.Instance;
            return mod != null && mod.config != null && mod.config.values.useTurbo ? mod.turboStateMachine : null;
        }

        private void Update()
        {
            pads[0].Update();
            Mod.TurboStateMachine turbo = Turbo();
            if (turbo != null)
            {
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    turbo.StartPress();
                }
                else if (Input.GetKey(KeyCode.Return))
                {
                    turbo.Tick(Time.deltaTime);
                }
                if (Input.GetKeyUp(KeyCode.Return))
                {
                    turbo.EndPress();
                }
            }
        }
    }
}
