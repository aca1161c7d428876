// Stand-in for NGUI's input field, toggle and slider: the value the scripts read and set.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISlider : MonoBehaviour
{
    public float value;
}
