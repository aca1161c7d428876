// Stand-in for NGUI's NGUITools.AddChild and Localization.language (the scripts pick each text by
// the language themselves; the stand-in only holds the name).
using UnityEngine;

public static class NGUITools
{
    // A clone of the prefab under parent, at the parent's origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public static class Localization
{
    public static string language = "English";
}
