// Stand-in for Unity's Post-processing Stack GraphicsUtils: Destroy, as Object.Destroy does while
// the game runs.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
