// The pause menu's part of the "Game" scene: what the scene would hold for it.
using UnityEngine;

public static class GamePauseParts
{
    public static void Build()
    {
    }
}
