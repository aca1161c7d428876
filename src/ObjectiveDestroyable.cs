/*
 * Makes a destructible objective with its own health bar, and destroying it wins the battle. Start
 * creates the bar and sets health from difficulty, and Damage lowers health and calls Death when
 * it reaches zero. Death shows the explosion, hits nearby units for 50, destroys nearby cover,
 * hides the mesh and declares Victory. Update shows the bar only while the objective is out of
 * fog.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveDestroyable : NeutralTarget
{
    public GameObject explosion;
    public GameObject OriginalMesh;
    public float radius = 5f;
    private Transform tr;
    private float lastCheckV;
    private GameObject bar;

    public override void Death()
    {
        // The explosion is an existing object switched on, not a new instance.
        explosion.SetActive(true);
        var targetCharct = new List<BattleUnit>();
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
        {
            if (Vector3.Distance(transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= this.radius)
            {
                targetCharct.Add(BattleManager.instance.currentCharacters[i]);
            }
        }
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
        {
            if (Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].transform.position) <= radius)
            {
                targetCharct.Add(BattleManager.instance.stageEnemies[i]);
            }
        }
        for (int i = 0; i < targetCharct.Count; i++)
        {
            targetCharct[i].Damage(50, this);
        }
        for (int i = 0; i < BattleManager.instance.cellsGos.GetLength(0); i++)
        {
            for (int j = 0; j < BattleManager.instance.cellsGos.GetLength(1); j++)
            {
                if (Vector3.Distance(transform.position, BattleManager.instance.cellsGos[i, j].transform.position) < radius)
                {
                    if (BattleManager.instance.cellsGos[i, j].coverToDestroy != null)
                    {
                        BattleManager.instance.cellsGos[i, j].coverToDestroy.Death();
                    }
                }
            }
        }
        OriginalMesh.SetActive(false);
        BattleManager.instance.UpdateCurrentObjectives();
        BattleManager.instance.Victory();
    }

    /// <summary>
    /// This replaces the base Update: it checks fog every 0.2 s with a 0.2 radius, using the
    /// transform cached in Start.
    /// </summary>
    public override void Update()
    {
        if (Time.time > lastCheckV)
        {
            lastCheckV = Time.time + 0.2f;
            invisible = BattleManager.instance.fowScript.IsInFog(tr.position, 0.2f);
            if(bar)
            {
                bar.SetActive(!invisible);
            }
        }
    }

    public override void Damage(int amount, BattleUnit attacker)
    {
        base.Damage(amount, attacker);
        hudMessage.Add(amount, Color.red, 0);
        int previousHealth = currentHealth;
        // Health is clamped at zero so the bar value stays between 0 and 1.
        currentHealth = Mathf.Max(0, currentHealth - amount);
        healthBar.value = (float)currentHealth / (float)maxHealth;
        // Death fires only on the hit that takes health from positive to zero; later hits on a
        // zeroed objective do nothing further, so Victory is not declared again.
        if(previousHealth > 0 && currentHealth == 0)
        {
            Death(); 
        }
    }

    public override void CheckAggro()
    {
    }

    public override void StartTurn()
    {
        base.StartTurn();
        currentTurns = 0;
        BattleManager.instance.EnemyTurn();
    }

    public override void Start()
    {
        // base.Start launches Activate, which registers the unit and its cell after half a second.
        base.Start();
        tr = transform;
        bar = NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.enemyBarPrefab);
        healthBar = bar.GetComponentInChildren<UISlider>();
        bar.GetComponent<UIFollowTarget>().target = this.followPos;
        bar.SetActive(true);
        // Difficulty 1.5 gives 80 + (int)75 = 155 health.
        maxHealth = 80 + (int)(GameManager.instance.currentDifficulty * 50f);
        currentHealth = maxHealth;
    }
}
