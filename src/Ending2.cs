using UnityEngine;

/// <summary>
/// The ending's far view. EndingController starts it with true after the prince's star, and with
/// false when the far view begins.
/// </summary>
public class Ending2 : MonoBehaviour
{
    public void StartGame(bool arg)
    {
        Debug.Log("Ending2 StartGame(" + (arg ? "true" : "false") + ")");
    }
}
