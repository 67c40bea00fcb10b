using UnityEngine;

public static class Define
{
    public const int OFF = 0;
    public const int ON = 1;
    public const int FALSE = 0;
    public const int TRUE = 1;
    public const int PLAYER_1 = 0;
    public const int PLAYER_2 = 1;

    /// <summary>
    /// Puts obj on the layer, and with recursive all its descendants too.
    /// </summary>
    public static void SetLayer(GameObject obj, int layer, bool recursive = false)
    {
        obj.layer = layer;
        if (recursive)
        {
            foreach (Transform child in obj.transform)
            {
                SetLayer(child.gameObject, layer, true);
            }
        }
    }
}
