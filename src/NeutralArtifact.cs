/*
 * Moves a floating artifact or cloud to a point above a random grid cell each time the battle turn
 * counter advances. On each advance it applies an effect to every unit in unitsHere. Every 0.25
 * seconds it adds player characters and stage enemies within detectRadius to unitsHere; each frame
 * it removes units found beyond that radius. Between turns it glides toward the chosen point at
 * speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeutralArtifact : MonoBehaviour {

	public List<BattleUnit> unitsHere = new List<BattleUnit>();
	public float detectRadius = 8;
	public bool isCloud;
	int lastTurn;
	Vector3 currentPos;
	public float speed, height = 10;
	float check;
	void Start () {
		// Reparents under the generated level root, so GeneratedBattleManager.gInstance must exist
		// first. Seeding lastTurn keeps the artifact from firing on the turn it spawns.
		transform.parent = GeneratedBattleManager.gInstance.generator.Root.transform;
		lastTurn = BattleManager.instance.currentTurn;
		currentPos = transform.position;
	}

	void Update () {
		if (BattleManager.instance.currentTurn > lastTurn) {
			lastTurn = BattleManager.instance.currentTurn;
			// Any cell of the grid can be chosen. height lifts the destination above the cell.
			currentPos = BattleManager.instance.cells[Random.Range(0, BattleManager.instance.cells.GetLength(0)), Random.Range (0, BattleManager.instance.cells.GetLength (1))].worldPosition;
			currentPos += new Vector3 (0, height, 0);
			for (int i = 0; i < unitsHere.Count; i++) {
				// Effects go to the units listed at the moment the turn changes. A non-cloud gives
				// a 50/50 buff (+5 damage, +5 armor, heal 3 per turn) or debuff (−5 damage, 3
				// damage per turn), each lasting 3 turns. A cloud applies 15 poison for 1 turn.
				if (isCloud == false) {
					if (Random.Range (0f, 100f) < 50f) {
						Effect add = new Effect();
						add.name = "ArtifactBuff";
						add.damageAdd = 5;
						add.duration = 3;
						add.healOnTurn = 3;
						add.armorAdd = 5;
						unitsHere[i].AddEffect (add);
					} else {
						Effect add = new Effect();
						add.name = "ArtifactDebuff";
						add.damageAdd = -5;
						add.duration = 3;
						add.damageOnTurn = 3;
						unitsHere[i].AddEffect (add);
					}
				} else {
					Effect add = new Effect();
					add.name = "Poison";
					add.duration = 1;
					add.damageOnTurn = 15;
					unitsHere[i].AddEffect (add);
				}
			}
		}
		if (Vector3.Distance (transform.position, currentPos) > 0.1f) {
			transform.position = Vector3.MoveTowards (transform.position, currentPos, speed*Time.deltaTime);
		}
		if (Time.time > check) {
			check = Time.time + 0.25f;
			for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
				// The Contains check stops duplicates, so each unit gets one effect per turn.
				if (Vector3.Distance (transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= detectRadius && unitsHere.Contains (BattleManager.instance.currentCharacters[i]) == false) {
					unitsHere.Add (BattleManager.instance.currentCharacters[i]);
				}
			}
			for (int j = 0; j < BattleManager.instance.stageEnemies.Count; j++) {
				if (Vector3.Distance (transform.position,BattleManager.instance.stageEnemies[j].transform.position) <= detectRadius && unitsHere.Contains (BattleManager.instance.stageEnemies[j]) == false) {
					unitsHere.Add (BattleManager.instance.stageEnemies[j]);
				}
			}
		}
		for (int i = 0; i < unitsHere.Count; i++) {
			if (Vector3.Distance (transform.position, unitsHere[i].transform.position) > detectRadius) {
				unitsHere.RemoveAt(i);
			}
		}
	}
}
