/*
 * Lets an enemy spawn larvae onto walkable cells near itself. Start sets the count from the game
 * difficulty. CanBeUsed checks the cooldown and that at least one walkable cell exists in the scan
 * window, and UseAbility starts the Spawn coroutine. For each larva the coroutine plays effects,
 * creates it at spawnPoint and runs it to a random walkable cell. It then registers the larva in
 * that cell and in stageEnemies as aggressive, and after the loop it ends the owner's turn with
 * Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLarvaCreate : EnemyAbility {
    /// <summary>
    /// Overwritten in Start, so the inspector value does not last past Start.
    /// </summary>
    public int spawnAmount = 1;
    public int spawnAmountKoef = 1;
    public GameObject spawnEffect;
    public GameObject larvaPrefab;
    public GameObject spawnPoint;
    public AudioClip vomitEffect;

    void Start() {
        // Difficulty is clamped to 1..4 and cast to int, then spawnAmountKoef is added; with
        // difficulty 6 and koef 1 that gives 5 larvae.
        spawnAmount = (int)Mathf.Clamp(GameManager.instance.currentDifficulty, 1, 4) + spawnAmountKoef;
    }

    public override bool CanBeUsed() {
        if (BattleManager.instance.currentTurn < lastUse) {
            return false;
        }
        List<Cell> availableCells = new List<Cell>();
        // Offsets run from -1 to 4 on both axes, a 6 by 6 window that is not centered on the
        // owner.
        for (int i = -1; i <= 4; i++) {
            for (int a = -1; a <= 4; a++) {
                int x = owner.currentCell.x + i;
                int y = owner.currentCell.y + a;
                if (x >= 0 && x < BattleManager.instance.cells.GetLength(0) && y >= 0 && y < BattleManager.instance.cells.GetLength(1)) {
                    if (BattleManager.instance.cells[x, y].content == CellContent.Walkable) {
                        availableCells.Add(BattleManager.instance.cells[x, y]);
                    }
                }
            }
        }
        // One walkable cell is enough here; Spawn scans again for each larva because earlier
        // larvae fill cells.
        if (availableCells.Count <= 0) {
            return false;
        }
        return true;
    }

    public override void UseAbility() {
        lastUse = BattleManager.instance.currentTurn + cooldown;
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn() {
        for (int i = 0; i < spawnAmount; i++) {
            owner.GetComponent<AudioSource>().PlayOneShot(vomitEffect);
            owner.anim.SetTrigger("Spawn");
            yield return new WaitForSeconds(0.2f);
            Instantiate(spawnEffect, spawnPoint.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
            yield return new WaitForSeconds(0.1f);
            // The larva keeps the owner's height and rotation but takes spawnPoint's x and z.
            GameObject newLarva = Instantiate(larvaPrefab, new Vector3(spawnPoint.transform.position.x, owner.tr.position.y, spawnPoint.transform.position.z), owner.tr.rotation);

            yield return new WaitForSeconds(1.1f);

            // The rescan happens after the 1.1 second wait and uses the same window as CanBeUsed.
            List<Cell> availableCells = new List<Cell>();
            for (int a = -1; a <= 4; a++) {
                for (int b = -1; b <= 4; b++) {
                    int x = owner.currentCell.x + a;
                    int y = owner.currentCell.y + b;
                    if (x >= 0 && x < BattleManager.instance.cells.GetLength(0) && y >= 0 && y < BattleManager.instance.cells.GetLength(1)) {
                        if (BattleManager.instance.cells[x, y].content == CellContent.Walkable) {
                            availableCells.Add(BattleManager.instance.cells[x, y]);
                        }
                    }
                }
            }
            // Random.Range with ints excludes the upper bound, so every listed cell can be picked;
            // an empty list removes this larva and ends the spawning.
            if (availableCells.Count == 0) {
                Destroy(newLarva);
                break;
            }
            Cell dest = availableCells[Random.Range(0, availableCells.Count)];
            EnemyAi larvaAi = newLarva.GetComponent<EnemyAi>();
            larvaAi.anim.SetBool("isRunning", true);
            // The larva runs at 6 units per second and is written into the grid only once it
            // arrives, so the destination cell is not marked as taken during the run.
            while (Vector3.Distance(larvaAi.tr.position, dest.worldPosition) > 0.1f) {
                larvaAi.tr.position = Vector3.MoveTowards(larvaAi.tr.position, dest.worldPosition, 6 * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            larvaAi.anim.SetBool("isRunning", false);
            dest.content = CellContent.Enemy;
            dest.unit = larvaAi;
            larvaAi.currentTurns = 0;
            larvaAi.currentCell = dest;
            // Adding it to stageEnemies puts the larva in the list that EnemyPsiHealing scans for
            // wounded allies.
            BattleManager.instance.stageEnemies.Add(larvaAi);
            larvaAi.state = EnemyAi.EnemyState.Aggressive;
            newLarva.transform.parent = owner.transform.parent;
            yield return new WaitForSeconds(0.3f);
        }
        owner.currentTurns = 0;
        owner.gameObject.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
    }
}
