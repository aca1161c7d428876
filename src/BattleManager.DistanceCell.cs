/*
 * Caches path lengths from the battle manager's chosen character to this cell, and declares plain
 * data structs for area effects, enemy spawn entries and line points. A negative cache value means
 * "not computed yet". The first read runs the path search, stores the path length and returns it.
 * Later reads return the stored value until ClearDist sets every cache back to -1.
 */
using Apex.AI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.AI;
using System.Xml.Serialization;

public partial class BattleManager : MonoBehaviour {
	public partial class DistanceCell
	{
        public float pathfDist
		{
			get {
				if (savedProfDist < 0) {
					// The search grid comes from GetLimitedCells with twice the movement speed as
					// its limit, so a speed of 4 passes 8.
					Cell[] p = Pathfinding.instance.PathFinding (BattleManager.instance.chosenCharacter.currentCell.x, BattleManager.instance.chosenCharacter.currentCell.y,
						x, y,
						BattleManager.instance.GetLimitedCells (BattleManager.instance.chosenCharacter.currentCell.x,
							BattleManager.instance.chosenCharacter.currentCell.y,
							BattleManager.instance.chosenCharacter.movementSpeed * 2));
					if (p != null) {
						savedProfDist = p.Length;
						return p.Length;
					} else {
						// A failed search is cached as 100, so an unreachable cell is not searched
						// again until the cache is cleared.
						savedProfDist = 100;
						return 100;
					}
				} else
					return savedProfDist;
			}
		}

		/// <summary>
		/// Works like pathfDist but searches the caller's grid and caches into its own field, so
		/// the two distances never overwrite each other.
		/// </summary>
		public float highDist(Cell[,] Highcells)
		{
			if (savedHDist < 0) {
				Cell[] p = Pathfinding.instance.PathFinding (BattleManager.instance.chosenCharacter.currentCell.x, BattleManager.instance.chosenCharacter.currentCell.y,
					x, y,
					Highcells);
				if (p != null) {
					savedHDist = p.Length;
					return p.Length;
				} else {
					savedHDist = 100;
					return 100;
				}
			} else
				return savedHDist;
		}

		public void ClearDist()
		{
			savedDist = -1f;
			savedProfDist = -1f;
			savedHDist = -1f;
		}
	}

	[Serializable]
	public struct AreaEffect
	{
		public List<Cell> area;
		public int startTurn;
		public int duration;
		public Effect effect;
		public List<BattleUnit> unitsHere;
		public GameObject associatedSpecEffect;
		public bool forceStop;
	}

    [Serializable]
    public struct EnemyPrefabData
    {
        public string name;
        public EnemiesType enemiesType;
        public GameObject prefab;
        public float price;
        public float minDifficulty;
    }

    public struct LinePoint {
        public Vector3 point;
        public Vector2 coord;
    }
}
