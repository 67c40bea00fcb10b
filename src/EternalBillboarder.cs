using UnityEngine;

/// <summary>
/// The endless-mode sprite beside an icon; it grows while its icon is touched.
/// </summary>
public class EternalBillboarder : MonoBehaviour
{
    private bool _selecting;
    private Vector3 _baseScale;

    public void Selecting()
    {
        if (_selecting)
        {
            return;
        }
        _selecting = true;
        _baseScale = transform.localScale;
        transform.localScale = _baseScale * 1.2f;
    }

    public void Unselected()
    {
        if (!_selecting)
        {
            return;
        }
        _selecting = false;
        transform.localScale = _baseScale;
    }
}
