/*
 * Rates an ability as score times basePriority when CanBeUsed holds, else 0; score 10 with
 * priority 1.5 gives 15.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

public class AbilityPriorityScore : CustomScorer<EnemyAbility>
{
    

    public override float Score(IAIContext context, EnemyAbility option)
    {

        EnemyContext enemyContext = (EnemyContext)context;

        float ret = option.CanBeUsed() ? this.score : 0f;
        return ret * option.basePriority;
    }
}
