using UnityEngine;

/// <summary>
/// The prince's trip to the moon; it starts facing the way the prince faced on the globe.
/// </summary>
public class GoToMoonAnimator : MonoBehaviour
{
    public void SetRot(float rotY)
    {
        transform.localRotation = Quaternion.Euler(0f, rotY, 0f);
        Debug.Log("GoToMoon yaw " + rotY);
    }
}
