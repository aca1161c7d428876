/*
 * Carries the settings chosen for a new game into the game scene. When scene 1 loads, it either
 * passes squad, ship, map and rule options to the GameManager on the "Code" object or, when
 * loading is set, lets ConquestManager or GameManager load the save according to the saved mode.
 * When scene 2 loads, it gives the start squad to StartCutscene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStartData : MonoBehaviour {
	public Character[] startSquad;
	public bool loading;
	public int isHardcore = 0; //0 normal, 1 hardcore
	public GameManager.GameMode mode;
	public GameManager.ShipType savedShiptype;
	public List<int> startSystem = new List<int>();
	public int galaxyMapWidth = 25;
	public bool permadeath = true;
	public float pursuitSpeed = 1f;
	public bool factionTerritories = true;
	public bool blackHoles = true;
	public float lootAmount = 1f;

	void Start () {
	}
	
	public void OnLevelWasLoaded(int level) {
	
		if (level == 1) {
			StartCoroutine(WaitAndDestroy ());
		
			GameManager g = GameObject.Find("Code").GetComponent<GameManager>();
		
			if (loading == false) {
				g.lootAmount = lootAmount;
				g.AssignStartGameStats(startSquad,startSystem,isHardcore,mode,savedShiptype,galaxyMapWidth, permadeath, factionTerritories, blackHoles, pursuitSpeed);
			} else {
				// The saved "Mode" entry, read with 0 (Campaign) as the default, decides which
				// manager loads the game.
				mode = (GameManager.GameMode)FileBasedPrefs.GetInt("Mode",0);
			
				if (mode == GameManager.GameMode.Conquest) {
					ConquestManager.instance.LoadGame();
				} else {
					g.LoadGame();
				}
			}

			Destroy(gameObject);
		}
	
		if (level == 2) {
		
			StartCutscene s = GameObject.Find("Code").GetComponent<StartCutscene>();
			s.AdjustModels(startSquad);
		}
	}
	
	IEnumerator WaitAndDestroy () {
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
}
