// Builder of the "Select" scene: what the scene would hold.
using UnityEngine;

public static class SelectScene
{
    public static void Build()
    {
        new GameObject("Select").AddComponent<SelectManager>();
    }
}
