using UnityEngine;

/// <summary>
/// The screen effect on the top HUD camera; the pause menu refuses to open while it is enabled.
/// </summary>
public class FeedbackEffect : MonoBehaviour
{
}
