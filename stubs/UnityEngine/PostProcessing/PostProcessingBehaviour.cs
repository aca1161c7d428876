// Stand-in for Unity's Post-processing Stack PostProcessingBehaviour: the camera component that
// holds the profile in use. It does the host's part for the stack's material cache, the project's
// MaterialFactory: made when enabled, asked each frame for the material of the shader it renders
// with while a profile is set, disposed when disabled. Nothing is rendered.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        /// <summary>The shader the camera renders with; the scenes register it as a blank placeholder.</summary>
        public const string shaderName = "Hidden/Post FX/Bloom";

        public PostProcessingProfile profile;
        MaterialFactory m_MaterialFactory;

        /// <summary>The material the camera renders with this frame (null without a profile).</summary>
        public Material material { get; private set; }

        void OnEnable()
        {
            m_MaterialFactory = new MaterialFactory();
        }

        void LateUpdate()
        {
            material = profile == null ? null : m_MaterialFactory.Get(shaderName);
        }

        void OnDisable()
        {
            m_MaterialFactory.Dispose();
            m_MaterialFactory = null;
        }
    }
}
