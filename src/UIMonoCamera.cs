using UnityEngine;

/// <summary>
/// The camera that films the record's object for the Earth screen's dialog.
/// </summary>
public class UIMonoCamera : MonoBehaviour
{
    /// <summary>
    /// Renders into the texture with this object's own camera (no camera is added).
    /// </summary>
    public void SetTargetTextureDonotAddCamera(RenderTexture texture)
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.targetTexture = texture;
        }
    }
}
