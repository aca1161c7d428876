/*
 * Favours cells near the enemy as score*2/distance clamped to [1, score], so with score 10 a cell
 * 4 away gets 5 and the enemy's own cell gets 10.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
public class CoverRange : CustomScorer<Cell>
{

    public override float Score(IAIContext context, Cell option)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        int dist = BattleManager.instance.GetDistance(enemyContext.enemy.currentCell, option);
        return Mathf.Clamp(score * 2 / dist, 1f, score);
        
    }
}
