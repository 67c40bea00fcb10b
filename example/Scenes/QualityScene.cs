// Builder of the "Quality" scene: what the scene would hold.
using UnityEngine;

public static class QualityScene
{
    public static void Build()
    {
    }
}
