/*
 * Context the scorers and actions cast to, carrying the EnemyAi that is deciding.
 */
using Apex.AI;
public class EnemyContext : IAIContext
{

    public EnemyContext(EnemyAi en)
    {
        enemy = en;
    }
   
    public EnemyAi enemy { get; private set; }
}
