// Builder of the "GameBreak" scene: what the scene would hold.
using UnityEngine;

public static class GameBreakScene
{
    public static void Build()
    {
    }
}
