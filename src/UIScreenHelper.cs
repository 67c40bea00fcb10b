using System;
using UnityEngine;

public static class UIScreenHelper
{
    /// <summary>Width and height are read from the name: _16_10 is 16:10.</summary>
    public enum ASPECT
    {
        _4_3,
        _16_10,
        _21_9,
    }

    /// <summary>
    /// True when the camera's full view (the screen when the camera has no size) has the aspect's ratio,
    /// within 0.05 (a 2560x1080 screen counts as 21:9).
    /// </summary>
    public static bool IsSameAspectFullScreen(ASPECT aspect, Camera camera)
    {
        float width = Screen.width;
        float height = Screen.height;
        if (camera != null && camera.pixelHeight > 0)
        {
            width = camera.pixelWidth;
            height = camera.pixelHeight;
        }
        string[] parts = aspect.ToString().Split('_');
        float ratio = float.Parse(parts[1]) / float.Parse(parts[2]);
        return height > 0 && Math.Abs(width / height - ratio) < 0.05f;
    }
}
