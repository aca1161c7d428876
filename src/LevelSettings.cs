/*
 * An empty MonoBehaviour: Start and Update do nothing.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour {
    
	void Start () {
		
	}
    
	void Update () {
    	}
}
