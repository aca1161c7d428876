// SKELETON (to be replaced): NGUI type names only.
using UnityEngine;
public class UIWidget : MonoBehaviour { public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight } }
public class UILabel : UIWidget { }
public class UISprite : UIWidget { }
public class UITexture : UIWidget { }
public class UIPanel : MonoBehaviour { }
public class UIInput : MonoBehaviour { }
public class UIToggle : MonoBehaviour { }
public class UISlider : MonoBehaviour { }
public class UITweener : MonoBehaviour { }
public class TweenPosition : UITweener { }
public class TweenAlpha : UITweener { }
public class TweenRotation : UITweener { }
public class TweenScale : UITweener { }
public static class NGUITools { }
public static class Localization { }
public class HUDText : MonoBehaviour { }
public class UIFollowTarget : MonoBehaviour { }
