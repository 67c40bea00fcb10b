// Builder of the "UICamera" scene: what the scene would hold.
using UnityEngine;

public static class UICameraScene
{
    public static void Build()
    {
    }
}
