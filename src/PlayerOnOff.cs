/*
 * Switches between two sets of model objects, one for player 1 and one for player 2, and hides
 * both sets when the component is disabled.
 */
using UnityEngine;

public class PlayerOnOff : MonoBehaviour
{
    /// <summary>グローバルワーク</summary>
    GlobalWork gWork;

    /// <summary>1P用のモデルGameObject</summary>
    [SerializeField] private GameObject[] obj1P;

    /// <summary>2P用のモデルGameObject</summary>
    [SerializeField] private GameObject[] obj2P;

    void Awake ()
    {
        gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
    }

    void OnEnable ()
    {
    }

    void OnDisable ()
    {
        // Disabling the component deactivates every object in both sets; the activeSelf checks
        // only skip objects that are already in the wanted state.
        for (int i = 0; i < obj1P.Length; i++)
        {
            if (obj1P[i].activeSelf)
            {
                obj1P[i].SetActive(false);
            }
        }

        for (int i = 0; i < obj2P.Length; i++)
        {
            if (obj2P[i].activeSelf)
            {
                obj2P[i].SetActive(false);
            }
        }
    }

    public void Setup(int player)
    {
        // Player 0 shows the 1P set and hides the 2P set; any other value shows the 2P set and
        // hides the 1P set.
        if (player == 0)
        {
            for (int i = 0; i < obj1P.Length; i++)
            {
                if (!obj1P[i].activeSelf)
                {
                    obj1P[i].SetActive(true);
                }
            }

            for (int i = 0; i < obj2P.Length; i++)
            {
                if (obj2P[i].activeSelf)
                {
                    obj2P[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < obj1P.Length; i++)
            {
                if (obj1P[i].activeSelf)
                {
                    obj1P[i].SetActive(false);
                }
            }

            for (int i = 0; i < obj2P.Length; i++)
            {
                if (!obj2P[i].activeSelf)
                {
                    obj2P[i].SetActive(true);
                }
            }
        }
    }
}
