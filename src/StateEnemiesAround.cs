/*
 * Scores by the average grid distance to the current characters, growing with distance, or
 * shrinking with it when not is set.
 */
using Apex.AI;
using Apex.Serialization;

public class StateEnemiesAround : ContextualScorerBase
{

    [ApexSerialization(defaultValue = false)]
    public bool not;

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        // The sum starts at 1 and is integer-divided by the character count: distances 3 and 6
        // give (1+9)/2 = 5.
        int i = 1;
        for (int x = 0; x < BattleManager.instance.currentCharacters.Count; x++)
        {
            int dist =BattleManager.instance.GetDistance(enemyContext.enemy.currentCell, BattleManager.instance.currentCharacters[x].currentCell);

            i +=  dist;

        }
        i = i / BattleManager.instance.currentCharacters.Count;
        if (!not)
        {
            return i * score;
        }
        else
        {
            return score / i;
        }
    }
}
