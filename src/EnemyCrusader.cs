/*
 * Enemy that, while isInBlock is set, takes no damage from attackers in front of it and shows a
 * "blocked" message instead.
 */
using UnityEngine;

public class EnemyCrusader : EnemyAi
{
    public bool isInBlock;

    public override void Damage(int amount, BattleUnit attacker)
    {

        if (isInBlock && attacker != null)
        {

            float ang = Vector3.Angle(attacker.transform.position - tr.position, tr.forward);
            // Straight ahead is 0° and directly beside is 90°, which still takes damage; a null
            // attacker always deals damage.
            if (ang < 90)
            {
                hudMessage.Add("blocked", Color.white);
                return;
            }

        }

        base.Damage(amount, attacker);
    }
}
