// Stand-in for HUD Text: HUDText.Add prints "[hud] <object name>: <text>" and raises Added for
// tests; UIFollowTarget holds what the floating text follows.
using System;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public static event Action<HUDText, string> Added;

    public void Add(object text) { Add(text, Color.white, 0f); }
    public void Add(object text, Color color) { Add(text, color, 0f); }
    public void Add(object text, Color color, float stayDuration)
    {
        string s = text == null ? "" : text.ToString();
        Console.WriteLine("[hud] " + name + ": " + s);
        if (Added != null) Added(this, s);
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;
}
