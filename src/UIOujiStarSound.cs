/*
 * Runs the sound settings menu. Show copies the stored BGM and SE volumes into two sliders and
 * opens the panel. Update moves a cursor over the rows in _go_rawImagePosition and applies
 * left/right, confirm, X and cancel to the row under it. Row 0 steps BGM, row 1 steps SE, and row
 * 2 picks which of the two a confirm resets, marked by which label has the enable colour.
 * UpdateInput turns pad presses into one direction per frame and paces them with the WaitTime
 * coroutine. Hide writes the slider values back to GlobalWork.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIOujiStarSound : MonoBehaviour
{
    [SerializeField] private GameObject _go_music;

    [SerializeField] private Text _text_bgm;
    [SerializeField] private Text _text_se;
    [SerializeField] private Slider _slider_bgm;
    [SerializeField] private Slider _slider_se;

    /// <summary>
    /// Cursor row: 0 is BGM, 1 is SE and 2 is the reset-target toggle; it wraps at both ends of
    /// _go_rawImagePosition.
    /// </summary>
    private int _indexSound;

    [SerializeField] private GameObject[] _go_rawImagePosition;
    [SerializeField] private RawImage _rImage_oujiCursor;

    [SerializeField] private UnityEngine.Color _color_enable;
    [SerializeField] private UnityEngine.Color _color_disable;

    [SerializeField] private Image _image_back;

    [SerializeField] private UIOujiStar _uiOujiStar;
    [SerializeField] private GameObject _go_select_guaid;

    private GlobalWork _gWork;
    private MyGame.InputController _input;
    private SoundController _sound;
    private OujiStarCharacter _oujiStarCharacter;
    /// <summary>
    /// Cleared by WaitTime to pace navigation; while it is false, UpdateInput reports no direction.
    /// </summary>
    private bool _canInput;
    /// <summary>
    /// Direction read this frame, or END for none; it is reset at the start of every UpdateInput.
    /// </summary>
    private MyGame.InputStatus.KeyMap _keyMap;
    /// <summary>
    /// The most recently started WaitTime coroutine, stopped when nothing is held.
    /// </summary>
    private IEnumerator _nowWaitTime;

    private void Start()
    {
        _input = SingletonMonoBehaviour<MyGame.InputController>.Instance;
        _go_music.SetActive(false);
        _canInput = true;
    }

    public void OnVolumeChange(int type)
    {
        // Does nothing until Show has fetched the sound controller; type 0 means BGM and every
        // other value means SE.
        if (_sound != null)
        {
            if (type == 0)
            {
                _sound.SetVolume(SoundController.eAudioMixerGroup.BGM, _slider_bgm.value);
            }
            else
            {
                _sound.SetVolume(SoundController.eAudioMixerGroup.SE, _slider_se.value);
            }
        }
    }

    private void Update()
    {
        if (!_go_music.activeSelf)
            return;

        UpdateInput();

        if (_keyMap == MyGame.InputStatus.KeyMap.Up)
        {
            _indexSound--;
            // With three positions, Up from row 0 wraps to row 2, and Down from row 2 wraps back
            // to row 0.
            if (_indexSound < 0)
            {
                _indexSound = _go_rawImagePosition.Length - 1;
            }
        }

        if (_keyMap == MyGame.InputStatus.KeyMap.Down)
        {
            _indexSound++;
            if (_indexSound > _go_rawImagePosition.Length - 1)
            {
                _indexSound = 0;
            }
        }

        _rImage_oujiCursor.transform.localPosition = _go_rawImagePosition[_indexSound].transform.localPosition;

        int inputCount = 0;
        if (_input.IsChancelDown(0, true))
            inputCount++;

        if (_input.IsSelectDown(0, true))
            inputCount++;

        if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.X))
            inputCount++;

        // If two of cancel, confirm and X arrive together, the rest of this frame is skipped,
        // including left/right on the volume rows, though the cursor move above has already been
        // applied.
        if (inputCount >= 2)
            return;

        if (_input.IsChancelDown(0, true))
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.CANCEL, false);

            // Restores the select guide that Show hid.
            if (!_go_select_guaid.activeSelf)
                _go_select_guaid.SetActive(true);
            Hide();
        }

        if (_input.IsSelectDown(0, true) && _indexSound == 2)
        {
            SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.OK, false, 2f);
            // Resets to full volume whichever of BGM and SE has its label in the enable colour.
            if (_text_bgm.color.Equals(_color_enable))
            {
                _slider_bgm.value = 1f;
                _sound.SetVolume(SoundController.eAudioMixerGroup.BGM, _slider_bgm.value);
            }
            else
            {
                _slider_se.value = 1f;
                _sound.SetVolume(SoundController.eAudioMixerGroup.SE, _slider_se.value);
            }
        }

        if (_indexSound == 0)
        {
            if (_keyMap == MyGame.InputStatus.KeyMap.Left)
            {
                // The step is applied one frame later by IVolumeChange.
                StartCoroutine(IVolumeChange(type: (int)SoundController.eAudioMixerGroup.BGM, sign: -1));
            }
            else if (_keyMap == MyGame.InputStatus.KeyMap.Right)
            {
                StartCoroutine(IVolumeChange(type: (int)SoundController.eAudioMixerGroup.BGM, sign: 1));
            }
            else if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.X))
            {
                // X resets BGM to 1, sends it to the mixer at once and plays the OK sound.
                _slider_bgm.value = 1f;
                _sound.SetVolume(SoundController.eAudioMixerGroup.BGM, _slider_bgm.value);
                _sound.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.OK, false);
            }
        }

        if (_indexSound == 1)
        {
            if (_keyMap == MyGame.InputStatus.KeyMap.Left)
            {
                StartCoroutine(IVolumeChange(type: (int)SoundController.eAudioMixerGroup.SE, sign: -1));
            }
            else if (_keyMap == MyGame.InputStatus.KeyMap.Right)
            {
                StartCoroutine(IVolumeChange(type: (int)SoundController.eAudioMixerGroup.SE, sign: 1));
            }
            else if (_input.Pad(0).IsDown(MyGame.InputStatus.KeyMap.X))
            {
                _slider_se.value = 1f;
                _sound.SetVolume(SoundController.eAudioMixerGroup.SE, _slider_se.value);
                _sound.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.OK, false);
            }
        }

        if (_indexSound == 2 && (_keyMap == MyGame.InputStatus.KeyMap.Left || _keyMap == MyGame.InputStatus.KeyMap.Right))
        {
            // Flips the BGM label colour and then gives SE the opposite state; from Show's start
            // (SE enabled), one press enables BGM and disables SE.
            _text_bgm.color = !_text_bgm.color.Equals(_color_enable) ? _color_enable : _color_disable;
            _text_se.color = !_text_bgm.color.Equals(_color_enable) ? _color_enable : _color_disable;
        }

        // Clears the EventSystem selection every frame, so no UI element keeps focus while this
        // menu handles input itself.
        EventSystem.current.SetSelectedGameObject(null);
    }

    private IEnumerator IVolumeChange(int type, int sign)
    {
        // A step of 1/33, about 0.0303 per press: from 1.0, one Left gives about 0.9697, and
        // Slider clamps the result to its range.
        const float addValue = (float)1 / 33;

        // Clears the selection and waits a frame before changing the slider.
        EventSystem.current.SetSelectedGameObject(null);
        yield return null;

        if (type == (int)SoundController.eAudioMixerGroup.BGM)
        {
            _slider_bgm.value = _slider_bgm.value + (sign * addValue);
        }
        else
        {
            _slider_se.value = _slider_se.value + (sign * addValue);
        }
    }

    public bool Showing()
    {
        return _go_music.activeSelf;
    }

    public void Show(OujiStarCharacter osCharacter)
    {
        _oujiStarCharacter = osCharacter;
        _gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        _input = SingletonMonoBehaviour<MyGame.InputController>.Instance;
        _sound = SingletonMonoBehaviour<SoundController>.Instance;
        // Sliders start from the volumes kept in GlobalWork, which Hide writes back.
        _slider_bgm.value = _gWork.bgmVolume;
        _slider_se.value = _gWork.seVolume;
        // SE starts as the reset target.
        _text_se.color = _color_enable;
        _text_bgm.color = _color_disable;
        _go_music.gameObject.SetActive(true);
        _oujiStarCharacter.EnableMainMenu();
        _rImage_oujiCursor.texture = _oujiStarCharacter.GetRenderTexture();
        _indexSound = 0;
        _rImage_oujiCursor.transform.localPosition = _go_rawImagePosition[_indexSound].transform.localPosition;
        _uiOujiStar.ShowGuidYesNoCancel(0);
        _uiOujiStar.SetActiveGuideLRButton(false);
        if (_go_select_guaid.activeSelf)
            _go_select_guaid.SetActive(false);
    }

    private void Hide()
    {
        // Stores the slider values so the next Show starts from them.
        _gWork.bgmVolume = _slider_bgm.value;
        _gWork.seVolume = _slider_se.value;
        _go_music.gameObject.SetActive(false);
        _oujiStarCharacter.EnableMainMenu();
        _uiOujiStar.ShowGuideMenu();
        _uiOujiStar.SetActiveGuideLRButton(true);
    }

    private void UpdateInput()
    {
        _keyMap = MyGame.InputStatus.KeyMap.END;
        if (!_canInput)
        {
            return;
        }

        // Later checks overwrite earlier ones, so Down beats Up and Left beats Right when both are
        // pressed.
        if (_input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.StickLeftUp) ||
            _input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.Up))
        {
            _keyMap = MyGame.InputStatus.KeyMap.Up;
        }

        if (_input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.StickLeftDown) ||
            _input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.Down))
        {
            _keyMap = MyGame.InputStatus.KeyMap.Down;
        }

        if (_input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.StickLeftRight) ||
            _input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.Right))
        {
            _keyMap = MyGame.InputStatus.KeyMap.Right;
        }

        if (_input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.StickLeftLeft) ||
            _input.Pad(0).IsPush(MyGame.InputStatus.KeyMap.Left))
        {
            _keyMap = MyGame.InputStatus.KeyMap.Left;
        }

        // Reached only while input is open; with nothing held, input stays open and the stored
        // coroutine is stopped.
        if (!_input.Pad(0).IsAnyDown() && !_input.Pad(0).IsAnyPush())
        {
            _canInput = true;
            if (_nowWaitTime != null)
            {
                StopCoroutine(_nowWaitTime);
            }
        }
        else
        {
            if (!(_keyMap == MyGame.InputStatus.KeyMap.END))
            {
                SingletonMonoBehaviour<SoundController>.Instance.Play(SoundController.eChannel.SE, SoundData.eClipGroup.CommonBank, (int)OujiStarManager.UiSoundEnum.CURSOR, false, 2f);
            }

            // While a key is held, each frame with input open starts a lock of 0.2 s, or 0.1 s
            // after left or right, so volume steps repeat faster than row changes.
            float addValue = 0.2f;
            if (_keyMap == MyGame.InputStatus.KeyMap.Left || _keyMap == MyGame.InputStatus.KeyMap.Right)
            {
                addValue = 1 / 10f;
            }

            _nowWaitTime = WaitTime(addValue);
            StartCoroutine(_nowWaitTime);
        }
    }

    private IEnumerator WaitTime(float time = 0.2f)
    {
        // Locks only if input is open, so starting it again while locked ends at once without
        // making the wait longer.
        if (_canInput)
        {
            _canInput = false;
            yield return new WaitForSeconds(time);
            _canInput = true;
        }
    }
}
