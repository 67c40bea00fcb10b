/*
 * Spins _tran_a about Z by _speed degrees every frame and keeps the built-up rotation across
 * disable and enable; on disable the rotation is copied to _tran_b if one is assigned.
 */
using UnityEngine;

/// <summary>
/// 指定したTransformをZ軸回りに回転させるComponent
/// </summary>
public class UIRotator : MonoBehaviour
{
    [SerializeField] private Transform _tran_a;
    [SerializeField] private Transform _tran_b;

    [SerializeField] private float _speed;

    private Quaternion _q = Quaternion.identity;

    private void Start()
    {
        _q = Quaternion.Euler(0f, 0f, 0f);
        _tran_a.rotation = _q;
    }

    private void OnEnable()
    {
        _tran_a.rotation = _q;
    }

    private void OnDisable()
    {
        if (_tran_b != null)
            _tran_b.rotation = _tran_a.rotation;
    }

    private void Update()
    {
        // The step is per frame, not per second: a _speed of 2 turns 120 degrees a second at 60
        // fps.
        _q *= Quaternion.Euler(0, 0, _speed);

        _tran_a.rotation = _q;
    }
}
