// Builder of the "Game" scene: what the scene would hold.
using UnityEngine;

public static class GameScene
{
    public static void Build()
    {
        GamePauseParts.Build();
    }
}
