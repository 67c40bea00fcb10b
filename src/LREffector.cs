using System.Collections;
using MyGame;
using UnityEngine;

/// <summary>
/// Flashes the L or R button of the Earth screen's guide when the screen is left by that side.
/// </summary>
public class LREffector : MonoBehaviour
{
    [SerializeField] private GameObject _go_effectL;
    [SerializeField] private GameObject _go_effectR;

    public IEnumerator StartEffector(InputStatus.KeyMap keyMap)
    {
        // Left and L1 flash the left button, any other key the right one.
        GameObject effect = keyMap == InputStatus.KeyMap.Left || keyMap == InputStatus.KeyMap.L1 ? _go_effectL : _go_effectR;
        effect.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        effect.SetActive(false);
    }
}
