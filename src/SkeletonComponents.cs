// SKELETON (to be replaced by the game's own files): names only.
using UnityEngine;
public class Tooltip : MonoBehaviour { }
public class Pathfinding : MonoBehaviour { }
public class CutscenePlayerModels : MonoBehaviour { }
public class MusicPlayer : MonoBehaviour { }
public class DestroyAfter : MonoBehaviour { }
public class StartCutscene : MonoBehaviour { }
public static class FileBasedPrefs { }
public static class XmlParser { }
public static class LineSmoother { }
