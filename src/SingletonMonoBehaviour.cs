using UnityEngine;

/// <summary>
/// Instance is the first live T found, cached and looked up again once the cached one is destroyed;
/// null when there is none.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
