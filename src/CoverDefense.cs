/*
 * Rates a cell by the cover it offers against every current character, averaged and then scaled by
 * score.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
public class CoverDefense : CustomScorer<Cell>
{

    public override float Score(IAIContext context, Cell option)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        int ret = 0;
        for (int x = 0; x < BattleManager.instance.currentCharacters.Count; x++)
        {
            // For each character, CoverFrom checks the cell against the shooting cell
            // GetCoverShootingCell picks for that character; Small adds 1 and Big adds 2.
            Cell targetCover = BattleManager.instance.CoverFrom(option, BattleManager.instance.GetCoverShootingCell(BattleManager.instance.currentCharacters[x].currentCell, option));

            switch (targetCover.cover)
            {
                case Cover.None:
                    break;
                case Cover.Small:
                    ret += 1;
                    break;
                case Cover.Big:
                    ret += 2;
                    break;
                default:
                    break;
            }
        }
        // Integer division truncates the average: Big, Small and None over three characters gives
        // 3/3 = 1, but Small and None over two characters gives 0.
        ret = ret / BattleManager.instance.currentCharacters.Count;

        return ret * score;
    }
}
