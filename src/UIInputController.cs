using MyGame;
using UnityEngine;

/// <summary>
/// A panel's view of the cancel key: Update latches this frame's press, Clear drops it.
/// </summary>
public class UIInputController
{
    private InputController _input;
    private bool _cancel;

    public UIInputController(InputController input)
    {
        _input = input;
    }

    public void Update()
    {
        if (_input == null)
        {
            _input = SingletonMonoBehaviour<InputController>.Instance;
        }
        _cancel = _input != null && _input.IsChancelDown(0);
    }

    public bool IsCancel()
    {
        return _cancel;
    }

    public void Clear(MonoBehaviour owner)
    {
        _cancel = false;
    }
}
