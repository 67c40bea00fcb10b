/*
 * Shows the equipped accessory from GlobalWork's equip index. On each enable, every child of
 * _go_oujiPresentParent is hidden. The child for the equipped item is then shown only if the index
 * lies within u8SwItem and its flag there is 1.
 */
using UnityEngine;

public class UIOujiWear : MonoBehaviour
{
    [SerializeField] private GameObject _go_oujiPresentParent;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        WearItem();
    }

    /// <summary>
    /// 王子が付けているアイテムを表示する
    /// </summary>
    public void WearItem()
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        _go_oujiPresentParent.SetActive(true);
        foreach (Transform item in _go_oujiPresentParent.transform)
        {
            item.gameObject.SetActive(false);
        }

        if (-1 < gWork.siGame.u8EquipItem && gWork.siGame.u8EquipItem < gWork.siGame.u8SwItem.Length &&
            gWork.siGame.u8SwItem[gWork.siGame.u8EquipItem] == 1)
        {
            // Children are named by a one-based, two-digit index: equip index 3 looks up "pre_04".
            Transform trans =
                _go_oujiPresentParent.transform.Find("pre_" + (gWork.siGame.u8EquipItem + 1).ToString("D2"));
            trans.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// カメラを付けるか.
    /// </summary>
    public static bool HaveACamera()
    {
        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
        bool isCam = (gWork.siGame.u8EquipItem == 12);
        return isCam;
    }
}
