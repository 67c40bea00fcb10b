using UnityEngine;
using DefineType;


/**
 * @brief    王子星の上を歩く地球人
 */
public class EndingEarthController : MonoBehaviour
{
    private GlobalWork gWork = default;

    void Start()
    {
        gWork = SingletonMonoBehaviour<GlobalWork>.Instance;
    }

    void Update()
    {
        if (gWork.u8GameMode == DefineEnum.GI_GMODE.GI_GMODE_ENDING)
        {
            Matrix4x4 mx = Matrix4x4.identity;

            // The 3x3 roll fills m00..m22; the fourth row and column keep their identity values.
            SimulationNativeMethods.GetMapRollMatrix(out mx.m00, out mx.m01, out mx.m02, out mx.m10, out mx.m11, out mx.m12, out mx.m20, out mx.m21, out mx.m22);     // C++側で計算した行列を取得

            // 回転
            transform.rotation = MatrixHelper.ExtractRotationFromMatrix(mx);
        }
    }
}
