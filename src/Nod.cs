/*
 * Serializable map node: its event, visited flag, position, type, station type and neighbour node
 * indexes with their sprites.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Nod {
	public string name;
	public BaseEvent eventHere;
	public bool WasHere;
	public Vector3 coords;
	public NodType type;
	public int stationType;
	public List<int> neigboursNods = new List<int>();
	public List<GameObject> neigboursSprites = new List<GameObject>();
	public List<GameObject> travelSprites = new List<GameObject>();
	}
