using UnityEngine;

/// <summary>
/// The screen effect on the top HUD camera; it is enabled only while the screen fades out, and the
/// pause menu refuses to open while it is.
/// </summary>
public class FeedbackEffect : MonoBehaviour
{
}
