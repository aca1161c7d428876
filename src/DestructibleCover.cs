using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cover object that registers itself on the grid cells it occupies, takes hits until its health
/// runs out, then swaps to its destroyed mesh. On destruction it marks its cells as walkable with
/// no cover and unlinks itself from their cell objects, unless it is flagged as purely visual.
/// </summary>
public class DestructibleCover : MonoBehaviour {
    public Vector3[] deltas;

    public int health = 1;

    public List<Cell> currentCells = new List<Cell>();

    public GameObject originalMesh;

    public GameObject destroyedMesh;

    public GameObject hitEffect;

    public bool notAffectingCover;

    public bool isDead;

    void Start () {
        StartCoroutine(Activate());
    }

    IEnumerator Activate() {
        // Registration happens 0.3 to 0.5 seconds after Start, so hits arriving before then find
        // no link on the cells.
        yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
        // With no deltas the object covers the cell under its own position. Otherwise it covers
        // only the offset cells, and its own position counts only if one delta is zero.
        if (deltas.Length == 0)
        {
            currentCells.Add(BattleManager.instance.GetCell(transform.position));
            BattleManager.instance.cellsGos[currentCells[currentCells.Count - 1].x, currentCells[currentCells.Count - 1].y].coverToDestroy = this;
        }
        else
        for (int i = 0; i < deltas.Length; i++)
        {
            currentCells.Add(BattleManager.instance.GetCell(transform.position + deltas[i]));
                BattleManager.instance.cellsGos[currentCells[currentCells.Count-1].x, currentCells[currentCells.Count - 1].y].coverToDestroy = this;
            }
    }

    public void Damage(Vector3 hitPoint)
    {
        // Hits after destruction do nothing, and neither does a second Death call.
        if (isDead)
            return;
        health--;
        if (hitEffect)
            Instantiate(hitEffect, hitPoint, Quaternion.identity);
        if (health <= 0)
        { 
          Death();
        }
    }

    public void Death()
    {
        if (isDead)
            return;
        isDead = true;
        if(originalMesh)
            originalMesh.SetActive(false);
        if(destroyedMesh)
            destroyedMesh.SetActive(true);
        // Visual-only cover stops here, so its cells keep their cover value and their link to this
        // object.
        if (notAffectingCover)
            return;
        for (int i = 0; i < currentCells.Count; i++)
        {
            currentCells[i].content = CellContent.Walkable;
            currentCells[i].cover = Cover.None;
            BattleManager.instance.cellsGos[currentCells[i].x, currentCells[i].y].coverToDestroy = null;
        }
    }
}
