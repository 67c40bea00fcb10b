using System.Collections;
using MyGame;
using UnityEngine;

/// <summary>
/// The main menu's places in a ring, moved with L1/R1: the Earth, the Prince's star, the mushroom.
/// Only the place shown reads the keys.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private UICommon _uiCommon;
    [SerializeField] private EarchRotator _earchRotator;
    [SerializeField] private OujiStarCharacter _oujiStarCharacter;

    /// <summary>The star's L/R guide, hidden while one of its panels is open.</summary>
    [SerializeField] private GameObject _go_guideLRButton;

    private const int EARCH = 0, OUJI_STAR = 1, PLACE_COUNT = 3;

    private int _place = EARCH;
    private bool _moving;

    private void Update()
    {
        InputStatus pad = SingletonMonoBehaviour<InputController>.Instance.Pad(0);
        InputStatus.KeyMap key = pad.IsDown(InputStatus.KeyMap.L1) ? InputStatus.KeyMap.L1 : InputStatus.KeyMap.R1;
        if (!pad.IsDown(key) || _moving || _earchRotator.SelectedMission() || _earchRotator.GoMoon
            || _uiCommon.DisplaingEternalDialog() || !_go_guideLRButton.activeSelf)
        {
            return;
        }
        StartCoroutine(Move(key));
    }

    private IEnumerator Move(InputStatus.KeyMap key)
    {
        _moving = true;
        _uiCommon.Clear(key);
        _earchRotator.gameObject.SetActive(false);
        _oujiStarCharacter.enabled = false;
        _place = (_place + (key == InputStatus.KeyMap.R1 ? 1 : PLACE_COUNT - 1)) % PLACE_COUNT;
        // The way to the next place outlasts the L/R effect, whose end clears the title.
        yield return new WaitForSeconds(0.5f);
        if (_place == EARCH)
        {
            // The unlock chain again, for a save loaded on the star.
            _earchRotator.Start();
            _earchRotator.SetRotaion(key == InputStatus.KeyMap.R1);
            _earchRotator.gameObject.SetActive(true);
        }
        else if (_place == OUJI_STAR)
        {
            _uiCommon.OujiStarMode();
            _oujiStarCharacter.enabled = true;
            _oujiStarCharacter.EnableMainMenu();
        }
        else
        {
            _uiCommon.KinokoMode();
        }
        _moving = false;
    }
}
