using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image from startColor to endColor; speed is a rate, so a fade lasts 1/speed seconds.
/// </summary>
public class Fade2D : MonoBehaviour
{
    public Color startColor = Color.black;
    public Color endColor = Color.black;
    public float speed = 1f;
    private float rate;
    private Image image;

    /// <summary>
    /// Starts again from startColor; works while the object is inactive.
    /// </summary>
    public void Reset()
    {
        rate = 0f;
        Apply();
    }

    public bool IsEnd()
    {
        return rate >= 1f;
    }

    private void Update()
    {
        if (!IsEnd())
        {
            rate = Mathf.Clamp(rate + speed * Time.deltaTime, 0f, 1f);
            Apply();
        }
    }

    private void Apply()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        image.color = new Color(Mathf.Lerp(startColor.r, endColor.r, rate), Mathf.Lerp(startColor.g, endColor.g, rate),
            Mathf.Lerp(startColor.b, endColor.b, rate), Mathf.Lerp(startColor.a, endColor.a, rate));
    }
}
