// Stand-in for NGUI's input field, toggle and slider (the value the scripts read and set, a slider's kept between 0 and 1, and the
// change event a scene wires to a handler, run when the player types, ticks or drags) and its
// button, whose click (OnClick, as the gamepad's Submit sends it) runs its handlers. Each handler
// gets the delegate's parameter, as the inspector sets it (the control's own object).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public GameObject parameter;
    public EventDelegate(MonoBehaviour target, string methodName, GameObject parameter = null) { this.target = target; this.methodName = methodName; this.parameter = parameter; }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list) d.target.SendMessage(d.methodName, d.parameter);
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public List<EventDelegate> onChange = new List<EventDelegate>();
}

public class UIToggle : MonoBehaviour
{
    public bool value;
    public List<EventDelegate> onChange = new List<EventDelegate>();
}

public class UISlider : MonoBehaviour
{
    float current;
    public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    public List<EventDelegate> onChange = new List<EventDelegate>();
}
