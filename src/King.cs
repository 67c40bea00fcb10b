using UnityEngine;

/// <summary>
/// The King beside the message window: keeps his back's scale and intensity and his mouth positions.
/// </summary>
public class King : MonoBehaviour
{
    public float backScale;
    public float backIntensity;
    public int posiMouth;
    public int backPosiMouth;

    /// <summary>
    /// Takes the King off the screen: everything back to 0.
    /// </summary>
    public void gYm_KingAllKill()
    {
        backScale = 0f;
        backIntensity = 0f;
        posiMouth = 0;
        backPosiMouth = 0;
    }

    public void gYm_KingBackSetScale(float scale)
    {
        backScale = scale;
    }

    public void gYm_KingBackSetIntensity(float intensity)
    {
        backIntensity = intensity;
    }

    public void gYm_KingSetPosiMouth(int pos)
    {
        posiMouth = pos;
    }

    public void gYm_KingBackSetPosiMouth(int pos)
    {
        backPosiMouth = pos;
    }
}
