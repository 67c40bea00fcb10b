/*
 * On start, turns ambient occlusion, vignette and depth of field on or off in this object's
 * post-processing profile to match the current quality settings.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class PpsChange : MonoBehaviour
{
    private PostProcessingProfile pps; // Post Processing プロファイル

    void Start()
    {
        // Post Processing プロファイルの初期化
        var behaviour = GetComponent<PostProcessingBehaviour>();
        pps = behaviour.profile;

        // Post Processing プロファイルの変更
        pps.ambientOcclusion.enabled = QualitySetting.Instance.IsSsao;
        pps.vignette.enabled = QualitySetting.Instance.IsVignette;
        pps.depthOfField.enabled = QualitySetting.Instance.IsDOF;
    }
}
