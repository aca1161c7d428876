// Stand-in for Unity's Post-processing Stack PostProcessingProfile: an effects settings asset,
// here with no settings.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : Object
    {
    }
}
