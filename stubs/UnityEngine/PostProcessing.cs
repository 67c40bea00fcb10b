// Stand-in for the Post Processing Stack v1 (UnityEngine.PostProcessing).
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public class PostProcessingModel
    {
        public bool enabled { get; set; }
    }

    public class PostProcessingProfile : ScriptableObject
    {
        /// <summary>
        /// Each effect is a bare model with only enabled here; the v1 stack gives each effect its
        /// own model type with settings.
        /// </summary>
        public PostProcessingModel ambientOcclusion = new PostProcessingModel(), vignette = new PostProcessingModel(), depthOfField = new PostProcessingModel();
    }

    [RequireComponent(typeof(Camera))]
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
