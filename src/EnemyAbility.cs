/*
 * Base class for enemy abilities. Each subclass overrides CanBeUsed and UseAbility, and the shown
 * subclasses read and write lastUse and owner. Targeting subclasses call PointEnemyGroupsInRadius
 * with their own radii and keep the returned cell for a later throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAbility : MonoBehaviour
{
    /// <summary>
    /// Turn number before which the ability is unavailable. Subclasses compare it against
    /// BattleManager.instance.currentTurn and set it to currentTurn + cooldown when they use the
    /// ability.
    /// </summary>
    public int lastUse;
    public int cooldown;
    public float basePriority;
    public EnemyAi owner;
    
    /// <summary>
    /// The base version always refuses, so an ability without an override is never chosen.
    /// </summary>
    public virtual bool CanBeUsed()
    {
        return false;
    }

    public virtual void UseAbility()
    {
    }

    /// <summary>
    /// Returns the cell within throwRadius of currentPos whose explosionRadius circle covers the
    /// most characters, or null if there is none; fewer than two characters always gives null.
    /// </summary>
    public Cell PointEnemyGroupsInRadius(int explosionRadius, int throwRadius, Vector3 currentPos)
    {
        List<Cell> options = new List<Cell>();

        if (BattleManager.instance.currentCharacters.Count < 2)
        {
            return null;
        }

        // Only neighbours in list order are paired, so two close characters that are not adjacent
        // in currentCharacters produce no candidate. With radius 3, two characters 4 apart pass
        // the test because 4 < 6.
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count - 1; i++)
        {
            float checkDist = Vector3.Distance(BattleManager.instance.currentCharacters[i].currentCell.worldPosition, BattleManager.instance.currentCharacters[i + 1].currentCell.worldPosition);
            if (checkDist < explosionRadius*2)
            {
                Vector3 avPos = (BattleManager.instance.currentCharacters[i + 1].currentCell.worldPosition +
                                 BattleManager.instance.currentCharacters[i].currentCell.worldPosition) / 2;
                Cell newMid = BattleManager.instance.GetCell(avPos);
                if (newMid != null)
                {
                    options.Add(newMid);
                }
            }
        }

        if (options.Count == 0)
        {
            return null;
        }

        // Removes candidates too far to throw at; the index only advances when nothing was
        // removed, so no element is skipped.
        int j = 0;
        while (j < options.Count)
        {
            if (Vector3.Distance(options[j].worldPosition,currentPos) > throwRadius)
            {
                options.RemoveAt(j);
            }
            else
            {
                j++;
            }
        }

        if (options.Count == 0)
        {
            return null;
        }

        int bestMatchCount = 0;
        int bestMatchInd = -1;
        for (int i = 0; i < options.Count; i++)
        {
            int checkInt = 0;
            for (int j1 = 0; j1 < BattleManager.instance.currentCharacters.Count; j1++)
            {
                if (Vector3.Distance(
                    BattleManager.instance.currentCharacters[j1].currentCell.worldPosition, options[i].worldPosition) < explosionRadius)
                {
                    checkInt++;
                }
            }

            // The strict comparison keeps the earliest candidate on ties, and a candidate covering
            // nobody is never picked.
            if (checkInt > bestMatchCount)
            {
                bestMatchCount = checkInt;
                bestMatchInd = i;
            }
        }

        if (bestMatchInd >= 0)
        {
            return options[bestMatchInd];
        }
        else
        {
            return null;
        }
    }
}
