// Stand-in for the iTween tweening library: MoveTo and RotateTo add an iTween component to the
// GameObject, which moves or turns it in Update on frame time (Time.deltaTime), over "time" or at
// "speed", after "delay", eased by "easetype" and repeated by "looptype". Only the keys the
// scripts pass: position (Vector3 or Transform), path (Transform[]), rotation (Vector3 angles or
// Transform), time, speed, delay, easetype, looptype, orienttopath.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCirc }
    public enum LoopType { none, loop, pingPong }

    bool rotate, started, backwards;
    Hashtable args;
    float delay, duration, elapsed, length;
    Vector3[] points;
    Quaternion from, to;

    /// <summary>A table of alternating keys and values.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    /// <summary>A new move (or turn) replaces one still running on the same object.</summary>
    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.rotate == rotate) DestroyImmediate(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.args = args;
    }

    void Start()
    {
        delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
    }

    /// <summary>Takes the start and the end where the object is when the delay is over.</summary>
    void Begin()
    {
        started = true;
        if (rotate)
        {
            from = transform.rotation;
            object r = args["rotation"];
            to = r is Transform ? ((Transform)r).rotation : Quaternion.Euler((Vector3)r);
        }
        else
        {
            List<Vector3> list = new List<Vector3> { transform.position };
            object p = args["position"];
            if (p != null) list.Add(p is Transform ? ((Transform)p).position : (Vector3)p);
            else
            {
                foreach (Transform point in (Transform[])args["path"]) list.Add(point.position);
            }
            points = list.ToArray();
            for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
        }
        duration = args.ContainsKey("speed") ? length / Convert.ToSingle(args["speed"]) : args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!started) Begin();
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        if (args["easetype"] is EaseType && (EaseType)args["easetype"] == EaseType.easeOutCirc) t = Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
        if (backwards) t = 1f - t;

        if (rotate) transform.rotation = Quaternion.Lerp(from, to, t);
        else
        {
            Vector3 p = Along(t * length);
            if (args["orienttopath"] is bool && (bool)args["orienttopath"] && p != transform.position) transform.LookAt(p);
            transform.position = p;
        }

        if (elapsed < duration) return;
        LoopType loop = args["looptype"] is LoopType ? (LoopType)args["looptype"] : LoopType.none;
        if (loop == LoopType.none)
        {
            enabled = false;
            Destroy(this);
            return;
        }
        elapsed = 0f;
        if (loop == LoopType.pingPong) backwards = !backwards;
    }

    /// <summary>The point at this distance along the path.</summary>
    Vector3 Along(float distance)
    {
        for (int i = 1; i < points.Length; i++)
        {
            float segment = Vector3.Distance(points[i - 1], points[i]);
            if (distance <= segment || i == points.Length - 1) return segment > 0f ? Vector3.Lerp(points[i - 1], points[i], distance / segment) : points[i];
            distance -= segment;
        }
        return points[0];
    }
}
