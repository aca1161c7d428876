// Stand-in for NGUI's tweens. An enabled tween moves its factor towards 1 (forward) or 0 (reverse)
// by Time.deltaTime / duration each frame, applies from..to at that factor to its own object, and
// disables itself at the end. PlayForward/PlayReverse enable it in that direction from where it is.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    int direction = 1;

    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }
    public void ResetToBeginning() { factor = direction > 0 ? 0f : 1f; Sample(factor); }

    void Update()
    {
        factor = Mathf.Clamp01(factor + (duration > 0f ? Time.deltaTime / duration : 1f) * direction);
        Sample(factor);
        if (factor == (direction > 0 ? 1f : 0f)) enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

// Fades the UIWidget on its object, else its UIPanel.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(float f)
    {
        float a = Mathf.Lerp(from, to, f);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = a;
        else
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = a;
        }
    }
}
