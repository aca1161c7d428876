/*
 * Plain holder for one piece of mod content: a type tag, a name and its data string.
 */
using UnityEngine;

public class ModContentData
{
    public string contentType;
    public string name;
    public string data;

    public ModContentData(string cType, string cName, string cDat)
    {
        contentType = cType;
        name = cName;
        data = cDat;
    }

    public ModContentData()
    {
    }
}
