// Builder of the "MainMenu" scene: what the scene would hold.
using UnityEngine;

public static class MainMenuScene
{
    public static void Build()
    {
        OujiStarParts.Build();
    }
}
