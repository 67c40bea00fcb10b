/*
 * On Awake, registers an area's materials in the global material dictionary, putting materials
 * whose names contain "Transparent" in render queue 3000.
 */
using UnityEngine;

public class PropMaterialController : MonoBehaviour
{
    [SerializeField]
    public int areaNo = -1;

    [SerializeField, Tooltip("統合マテリアルならここに全部入れてね！")]
    public Material[] atlasMaterial;

    void Awake ()
    {
        // Objects left at -1 register nothing.
        if (areaNo == -1)
        {
            return;
        }

        GlobalWork gWork = SingletonMonoBehaviour<GlobalWork>.Instance;

        // マテリアルを辞書に登録
        if (atlasMaterial != null)
        {
            foreach (Material mat in atlasMaterial)
            {
                string key = mat.name;
                // アニメ用のテクスチャ取得のためにマテリアル名からキーを作成
                if (mat.name.IndexOf("Transparent") != -1)
                {
                    mat.renderQueue = 3000;
                }
                // With an empty combine name, the key is the scene name plus the material name;
                // otherwise the bare material name is used. Dictionary.Add throws if a key is
                // already present.
                if (gWork.mission.COMBINE_NAME.Equals(string.Empty))
                {
                    // 統合用
                    key = this.gameObject.scene.name + mat.name;
                }
                gWork.dicPropMaterial.Add(key, mat);
            }
        }
    }
}
