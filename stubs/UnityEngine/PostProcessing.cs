// Stand-in for the Post Processing Stack v1 (UnityEngine.PostProcessing).
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public abstract class PostProcessingModel
    {
        [SerializeField] bool m_Enabled;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual void Reset() { }
    }

    [Serializable] public class AmbientOcclusionModel : PostProcessingModel { }
    [Serializable] public class VignetteModel : PostProcessingModel { }
    [Serializable] public class DepthOfFieldModel : PostProcessingModel { }

    public class PostProcessingProfile : ScriptableObject
    {
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public VignetteModel vignette = new VignetteModel();
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
    }

    [RequireComponent(typeof(Camera))]
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
