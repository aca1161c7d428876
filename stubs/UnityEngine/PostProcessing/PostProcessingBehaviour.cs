// Stand-in for Unity's Post-processing Stack PostProcessingBehaviour: the camera component that
// holds the profile in use. Nothing is rendered.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
