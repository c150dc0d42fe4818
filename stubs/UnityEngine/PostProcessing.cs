// Stand-in for the game engine's camera effects package (Unity Post Processing): the profile's models with
// their settings, and the behaviour that builds its components at OnEnable and points them at the profile's
// models at OnPreCull. Nothing is drawn.
using System.Runtime.CompilerServices;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// The profile here is a plain Object built with new, and each model's Settings holds only the
    /// few fields shown. In the package, the profile is a ScriptableObject asset and the settings
    /// structs carry many more fields.
    /// </summary>
    public class PostProcessingProfile : Object
    {
        public BloomModel bloom = new BloomModel();
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public AntialiasingModel antialiasing = new AntialiasingModel();
    }

    public class BloomModel
    {
        public struct BloomSettings { public float intensity; }
        public struct LensDirtSettings { public float intensity; }
        public struct Settings { public BloomSettings bloom; public LensDirtSettings lensDirt; }
        public Settings settings { get; set; }
    }

    public class AmbientOcclusionModel
    {
        public struct Settings { public float intensity; public float intensityFar; }
        public Settings settings { get; set; }
    }

    public class AntialiasingModel
    {
        public struct TaaSettings { public float jitterSpread; public float sharpen; public float stationaryBlending; public float motionBlending; }
        public struct Settings { public TaaSettings taaSettings; }
        public Settings settings { get; set; }
    }

    public class PostProcessingComponent<T>
    {
        public T model;
    }

    public class BloomComponent : PostProcessingComponent<BloomModel> { }
    public class AmbientOcclusionComponent : PostProcessingComponent<AmbientOcclusionModel> { }
    public class TaaComponent : PostProcessingComponent<AntialiasingModel> { }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
        private BloomComponent m_Bloom;
        private AmbientOcclusionComponent m_AmbientOcclusion;
        private TaaComponent m_Taa;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnEnable()
        {
            m_Bloom = new BloomComponent();
            m_AmbientOcclusion = new AmbientOcclusionComponent();
            m_Taa = new TaaComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPreCull()
        {
            m_Bloom.model = profile.bloom;
            m_AmbientOcclusion.model = profile.ambientOcclusion;
            m_Taa.model = profile.antialiasing;
        }
    }
}
