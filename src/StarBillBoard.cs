using UnityEngine;

/// <summary>
/// The ending's star billboard; EndingController only holds a reference to it.
/// </summary>
public class StarBillBoard : MonoBehaviour
{
}
