// Builder of the "Ending" scene: what the scene would hold.
using UnityEngine;

public static class EndingScene
{
    public static void Build()
    {
    }
}
