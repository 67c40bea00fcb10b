// The Prince's star part of the "UI_MainMenu" scene: what the scene would hold for it.
using UnityEngine;

public static class OujiStarParts
{
    public static void Build()
    {
    }
}
