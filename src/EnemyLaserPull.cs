/*
 * Lets an enemy pull a hero standing between 6 and 16 world units away to a walkable cell next to
 * the enemy. CanBeUsed and UseAbility build the same candidate list, and UseAbility picks one hero
 * at random and starts Pull. Pull frees the hero's cell, then slides the hero to the free
 * neighbouring cell nearest to it while a laser line follows. It then places the hero in that cell
 * as a Character and sends Finish to the owner. If no neighbouring cell is walkable, the hero
 * stays put and only the camera is released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLaserPull : EnemyAbility
{
    public GameObject laserRendered;
    public GameObject laserEnd;
    public AudioClip pullS;

    public override bool CanBeUsed()
    {
        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }
        List<BattleCharacter> heroesInRange = new List<BattleCharacter>();
        for (int i=0;i< BattleManager.instance.currentCharacters.Count; i++)
        {
            // Both bounds are strict, so a hero exactly 6 or 16 units away is out of range.
            if (Vector3.Distance(owner.currentCell.worldPosition, BattleManager.instance.currentCharacters[i].currentCell.worldPosition) < 16 && Vector3.Distance(owner.currentCell.worldPosition, BattleManager.instance.currentCharacters[i].currentCell.worldPosition) > 6)
            {
                heroesInRange.Add(BattleManager.instance.currentCharacters[i]);
            }           
        }
        if (heroesInRange.Count > 0)
        {
            return true;
        }

        return false;
    }

    public override void UseAbility()
    {
        lastUse = BattleManager.instance.currentTurn + cooldown;
        List<BattleCharacter> heroesInRange = new List<BattleCharacter>();
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
        {
            // Target list uses the same 6 to 16 unit band as CanBeUsed, so adjacent heroes are not
            // picked.
            if (Vector3.Distance(owner.currentCell.worldPosition, BattleManager.instance.currentCharacters[i].currentCell.worldPosition) < 16 && Vector3.Distance(owner.currentCell.worldPosition, BattleManager.instance.currentCharacters[i].currentCell.worldPosition) > 6)
            {
                heroesInRange.Add(BattleManager.instance.currentCharacters[i]);
            }
        }
        // An empty list would make this index invalid, so UseAbility relies on CanBeUsed having
        // just found at least one hero.
        int targetIndex = Random.Range(0, heroesInRange.Count);
        StartCoroutine(Pull(heroesInRange[targetIndex]));
    }

     IEnumerator Pull(BattleCharacter target)
    {
        owner.GetComponent<AudioSource>().PlayOneShot(pullS);
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, target.currentCell);
        owner.LookAt(target.currentCell);
        // The owner's turns are cleared at the start, whether or not the pull can place the hero.
        owner.currentTurns = 0;
        // The target's cover poses are cleared before it is moved.
        target.anim.SetBool("CoverBig", false);
        target.anim.SetBool("CoverSmall", false);
        owner.anim.SetTrigger("Pull");
        yield return new WaitForSeconds(0.4f);
        List<Cell> availableCells = new List<Cell>();
        // Scans the 3 by 3 block of cells around and including the owner's position for walkable
        // cells.
        for (int a = -1; a < 2; a++)
        {
            for (int c = -1; c < 2; c++)
            {
                int x = owner.currentCell.x + a;
                int y = owner.currentCell.y + c;
                if (x >= 0 && x < BattleManager.instance.cells.GetLength(0) && y >= 0 && y < BattleManager.instance.cells.GetLength(1))
                {
                    if (BattleManager.instance.cells[x, y].content == CellContent.Walkable)
                    {
                        availableCells.Add(BattleManager.instance.cells[x, y]);
                    }
                }
            }
        }
        if (availableCells.Count > 0)
        {
            // 999 is only the starting minimum; the first strictly closer cell replaces it, so
            // ties keep the earlier cell.
            float minRange = 999;
            int minCell = -1;
            for (int a = 0; a < availableCells.Count; a++)
            {
                if (Vector3.Distance(availableCells[a].worldPosition, target.currentCell.worldPosition) < minRange)
                {
                    minRange = Vector3.Distance(availableCells[a].worldPosition, target.currentCell.worldPosition);
                    minCell = a;
                }
            }
            GameObject laserR = Instantiate(laserRendered, Vector3.zero, Quaternion.identity);
            GameObject laserEndP = Instantiate(laserEnd, target.currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
            LineRenderer lr = laserR.GetComponent<LineRenderer>();
            lr.SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0));
            lr.SetPosition(1, target.currentCell.worldPosition + new Vector3(0, 1.5f, 0));
            // The hero's old cell is freed and its currentCell set to null for the whole slide.
            target.currentCell.content = CellContent.Walkable;
            target.currentCell.unit = null;
            target.currentCell = null;
            // The hero slides at 12 units per second until within 0.1 units, and the line end and
            // the laserEnd effect follow it 1.5 units up.
            while (Vector3.Distance(target.transform.position, availableCells[minCell].worldPosition) > 0.1f)
            {
                yield return new WaitForEndOfFrame();
                target.transform.position = Vector3.MoveTowards(target.transform.position, availableCells[minCell].worldPosition, 12 * Time.deltaTime);
                lr.SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0));
                lr.SetPosition(1, target.transform.position + new Vector3(0, 1.5f, 0));
                laserEndP.transform.position = target.transform.position + new Vector3(0, 1.5f, 0);
            }
            // On arrival the hero occupies the chosen cell as Character content.
            target.currentCell = availableCells[minCell];
            target.currentCell.content = CellContent.Character;
            target.currentCell.unit = target;
            Destroy(laserR);
            Destroy(laserEndP);
            yield return new WaitForSeconds(0.4f);
            BattleManager.instance.FreeCamera();
            owner.gameObject.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            BattleManager.instance.FreeCamera();
            owner.gameObject.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
        }
    }
}
