// Stand-in for NGUI's input field, toggle and slider (the value the scripts read and set) and its
// button, which a scene wires to a handler: a click (OnClick, as the gamepad's Submit sends it)
// calls the handler.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        foreach (EventDelegate d in onClick) d.target.SendMessage(d.methodName);
    }
}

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
