// Scene 1, the galaxy map: the prefabs GenerateMap clones (nodes, their links, faction zones,
// stations), the pursuer, the ship model and the map's art.
using UnityEngine;

public static partial class GameScene
{
	static void Map()
	{
		gm.nodsParent = SceneKit.Make("Nodes", null);
		gm.NodePrefab = NodePrefab();
		gm.pathPrefab = SceneKit.Prefab("Path", typeof(LineRenderer));
		gm.travelPrefab = SceneKit.Prefab("TravelPath", typeof(LineRenderer));
		// Zones are drawn by faction code 0..4 (Random.Range(0, 5)).
		gm.factionsZonesPrefabs = new GameObject[5];
		for (int i = 0; i < 5; i++) gm.factionsZonesPrefabs[i] = SceneKit.Prefab("FactionZone" + i);
		// Station types 0..7: the map draws 0..6 (Range(0, Length - 1)), Conquest also uses 7.
		gm.stationRandomizationPrefabs = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject station = SceneKit.Prefab("Station" + i, typeof(StationContentRandomization));
			gm.stationRandomizationPrefabs[i] = station;
		}
		// The pursuer starts more than 100 units left of the map, out of reach of every node.
		gm.followerShip = SceneKit.Make("FollowerShip", null).transform;
		gm.followerShip.position = new Vector3(-210f, 0f, 0f);
		gm.gameSpaceship = SceneKit.Make("Spaceship", null);
		gm.gameSpaceship.SetActive(false);
		gm.randomNebulas = new Material[3];
		for (int i = 0; i < 3; i++) gm.randomNebulas[i] = new Material { name = "Nebula" + i };
		// Models 0..40: the shuttle (0), station landings (1, 6, 14, 15, 23, 28, 32, 39), battle intros...
		gm.premadeModels = Hidden("Model", 41, null, typeof(Animation));
	}

	/// <summary>A map node: its NodeButton's meshes, icons and markers start hidden.</summary>
	static GameObject NodePrefab()
	{
		GameObject node = SceneKit.Prefab("Node", typeof(BoxCollider), typeof(NodeButton));
		NodeButton nb = SceneKit.Fill(node.GetComponent<NodeButton>(), 1, "previewIcon", 5, "standartMeshes", 4);
		foreach (Transform child in node.transform)
			if (child != nb.rotationPoint.transform) child.gameObject.SetActive(false);
		return node;
	}
}
