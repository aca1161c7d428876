// Stand-in for the game's Steam layer (Steamworks' SteamManager; the Steam client can't be had
// here): GetAchievement records the achievement ids it is given, in order, and logs them.
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;

    public List<int> achievements = new List<int>();

    /// <summary>Made on first use, on its own GameObject that outlives scene loads.</summary>
    public static SteamManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SteamManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SteamManager>();
            }
            return instance;
        }
    }

    public void GetAchievement(int id)
    {
        achievements.Add(id);
        Debug.Log("Steam achievement " + id);
    }
}
