/*
 * Serializable grid cell storing coordinates, level, content, world position, occupying unit and
 * cover.
 */
using UnityEngine;

[System.Serializable]
public class Cell
{
	public int x;
	public int y;
    public int level;
	public CellContent content;
	public Vector3 worldPosition;
	public BattleUnit unit;
	public Cover cover;

	public Cell() {
        
    }
}
