// SKELETON (to be replaced): DunGen, FoW, iTween, PostProcessing, Steam and namespaces.
namespace DunGen { public class DungeonGenerator { } public class Dungeon : UnityEngine.MonoBehaviour { } public class Tile : UnityEngine.MonoBehaviour { } public class TilePlacementData { } public class Doorway : UnityEngine.MonoBehaviour { } }
namespace DunGen.Graph { public class DungeonFlow : UnityEngine.Object { } }
namespace FoW { public class FogOfWar : UnityEngine.MonoBehaviour { } }
public class iTween { public enum EaseType { linear, easeOutCirc } public enum LoopType { none, loop, pingPong } }
namespace UnityEngine.PostProcessing { public class PostProcessingBehaviour : MonoBehaviour { } public class PostProcessingProfile : Object { } public static class GraphicsUtils { } }
public class SteamManager { }
