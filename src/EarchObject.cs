using DefineEnum;
using UnityEngine;

/// <summary>
/// A mission icon on the globe. The prince touching it hands it to the EarchRotator.
/// </summary>
public class EarchObject : MonoBehaviour
{
    public GAMEINFO_MIS missionNo;
    public string textID;
    public GameObject go_notClear;

    private void OnTriggerEnter(Collider other)
    {
        EarchRotator rotator = FindObjectOfType<EarchRotator>();
        if (rotator != null)
        {
            rotator.TriggerEnter(this);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        EarchRotator rotator = FindObjectOfType<EarchRotator>();
        if (rotator != null)
        {
            rotator.TriggerExit(this);
        }
    }
}
