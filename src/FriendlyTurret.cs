/*
 * A turret unit. On its turn it fires at the first live enemy within distance 8 with a clear line
 * of sight. When `friendly` is false it also considers characters; if nothing qualifies it passes
 * the turn. Health and damage scale with difficulty at Start. At zero health it explodes for 20
 * damage to units within 3.5 units, then dies and is destroyed. AttackTarget rolls hit and dodge,
 * waits for the projectile to report via damageCompleted, applies damage and hands control on with
 * EnemyTurn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendlyTurret : NeutralTarget  {
    public GameObject explosion;
    public AudioSource shotSound;
    public Transform gun;
    public Transform spawn;
    public ParticleSystem muzzle;
    public GameObject projectile;
    public bool friendly = true;
    /// <summary>
    /// This default of 20 is replaced in Start by the difficulty-scaled value.
    /// </summary>
    int damage = 20;
    
    public override void Damage(int amount, BattleUnit attacker) {
        hudMessage.Add(amount, Color.red);
        
        // Health is clamped at 0, and the explosion only fires when it reaches 0.
        currentHealth = Mathf.Max(0, currentHealth - amount);
        
        if (currentHealth == 0) {
            Instantiate(explosion, transform.position, Quaternion.identity);
            
            List<BattleUnit> targets = new List<BattleUnit>();
        
            for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
                if (Vector3.Distance(transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= 3.5f) {
                    targets.Add(BattleManager.instance.currentCharacters[i]);
                }
            }
            
            for(int i = 0; i< BattleManager.instance.stageEnemies.Count; i++) {
                if (Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].transform.position) <= 3.5f) {
                    targets.Add(BattleManager.instance.stageEnemies[i]);
                }
            }
            
            for(int i = 0; i< targets.Count; i++) {
                // The explosion always deals 20, not the turret's scaled damage.
                targets[i].Damage(20, this);
            }
            
            Death();
            
            Destroy(gameObject);
        }
    }
    
    public override void CheckAggro() {}
    
    public override void Start() {
        base.Start();
        
        // The turret starts in the aggro state, and CheckAggro is empty, so nothing changes it.
        isAggro = true;
        
        CreateHudText();
        
        // Difficulty 1.5 gives 50 health and 32 damage; the casts truncate.
        currentHealth = (int)(20f + GameManager.instance.currentDifficulty* 20f);
        maxHealth = (int)(20f + GameManager.instance.currentDifficulty * 20f);
        
        damage = (int)(20f + GameManager.instance.currentDifficulty* 8f);
    }
    
    public override void StartTurn() {
        // Enemies are checked first, in list order, and the first valid one is taken. A friendly
        // turret never looks at characters.
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
            if (!BattleManager.instance.stageEnemies[i].isDead) {
                // The distance must be under 8, so a target exactly 8 away is out of range.
                if (BattleManager.instance.GetDistance(currentCell, BattleManager.instance.stageEnemies[i].currentCell) < 8) { 
                    Cell barr = BattleManager.instance.GetRayCast(currentCell, BattleManager.instance.stageEnemies[i].currentCell);
        
                    // The target is visible only when the ray's first blocking cell is the
                    // target's own cell.
                    if (barr == BattleManager.instance.stageEnemies[i].currentCell) {
                        // The camera is locked on the turret for the shot; AttackTarget unlocks it
                        // once the shot is done.
                        BattleManager.instance.cameraScript.locked = true;
                        BattleManager.instance.cameraScript.moving = false;
        
                        BattleManager.instance.cameraScript.centerVector = transform;
                        
                        StartCoroutine(AttackTarget((BattleManager.instance.stageEnemies[i])));
        
                        // This returns without ending the turn; AttackTarget does that after the
                        // shot resolves.
                        return;
                    }
                }
            }
        }
        
        if (!friendly) {
            for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
                if (!BattleManager.instance.currentCharacters[i].isDead) {
                    if (BattleManager.instance.GetDistance(currentCell, BattleManager.instance.currentCharacters[i].currentCell) < 8) { 
                        Cell barr = BattleManager.instance.GetRayCast(currentCell, BattleManager.instance.currentCharacters[i].currentCell);
            
                        if (barr == BattleManager.instance.currentCharacters[i].currentCell) {
                            BattleManager.instance.cameraScript.locked = true;
                            BattleManager.instance.cameraScript.moving = false;
            
                            BattleManager.instance.cameraScript.centerVector = transform;
                            
                            StartCoroutine(AttackTarget((BattleManager.instance.currentCharacters[i])));
            
                            return;
                        }
                    }
                }
            }
        }
                        
        // With no target in range and sight, the turn passes at once.
        currentTurns = 0;
        BattleManager.instance.EnemyTurn();
    }

    IEnumerator AttackTarget(BattleUnit target) {
        yield return new WaitForSeconds(0.5f);

        gun.LookAt(target.currentCell.worldPosition);
        
        yield return new WaitForSeconds(0.1f);
        
        muzzle.Play();
        shotSound.Play();
        
        // Base accuracy 80 changes with the target's cover as seen from this cell: none gives 105,
        // small 40, big 0. Any other cover value leaves 80. It is then scaled by the distance
        // factor. Small cover with a factor of 0.5 gives a 20% chance; big cover always misses,
        // since no roll is below 0.
        float accuracy = 80;

        switch (BattleManager.instance.CoverFrom(target.currentCell, currentCell).cover) {
            case Cover.None:
                accuracy += 25f;
                break;

            case Cover.Small:
                accuracy -= 40f;
                break;

            case Cover.Big:
                accuracy -= 80f;
                break;
        }

        int distanceA = BattleManager.instance.GetDistance(currentCell, target.currentCell);

        // Distances beyond the accuracy table use its last entry.
        float koef = Character.EnemyAccuracy[Mathf.Min(distanceA, Character.EnemyAccuracy.Length - 1)];

        accuracy *= koef;


        if (Random.Range(0f, 100f) < accuracy) {
            // A second roll is made against the target's dodge; the shot lands only if this roll
            // is at least dodgeChance.
            if (Random.Range(0f, 100f) >= target.dodgeChance) {
                // damageCompleted is cleared before the projectile spawns. The loop then polls
                // every 0.05 seconds and continues only once it is true again, so damage lands
                // after the projectile's flight.
                damageCompleted = false;

                GameObject bull = Instantiate(projectile, spawn.position, spawn.rotation);
                Projectile pj = bull.GetComponent<Projectile>();
                pj.parent = this;

                // The shot is aimed 1.5 units above the target cell's floor position.
                bull.transform.LookAt(target.currentCell.worldPosition + new Vector3(0, 1.5f, 0));
                pj.isHit = true;
                pj.targetHit = target;

                while (!damageCompleted) {
                    yield return new WaitForSeconds(.05f);
                }

                target.Damage(damage, this);
            } else {
                muzzle.Play();

                GameObject newBullet = Instantiate(projectile, spawn.position, spawn.rotation);
                // A dodged shot still fires a visible projectile, aimed with a random offset of up
                // to 2 units per axis. It is marked as not hitting and has no target.
                newBullet.transform.LookAt(target.currentCell.worldPosition + new Vector3(0, 1.5f, 0) + new Vector3(Random.Range(-2f,2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
                Projectile proj = newBullet.GetComponent<Projectile>();
                proj.isHit = false;
                proj.parent = this;
                proj.targetHit = null;

                // French and Chinese show the English miss text; other languages show none.
                switch (Localization.language) {
                    case "English":
                        target.hudMessage.Add("Missed!", Color.white);
                        break;
                    case "Russian":
                        target.hudMessage.Add("Промах!", Color.white);
                        break;
                    case "French":
                        target.hudMessage.Add("Missed!", Color.white);
                        break;
                    case "Chinese":
                        target.hudMessage.Add("Missed!", Color.white);
                        break;
                }

                yield return new WaitForSeconds(0.3f);
            }
        } else {
            muzzle.Play();

            GameObject newBullet = Instantiate(projectile, spawn.position, spawn.rotation);
            newBullet.transform.LookAt(target.currentCell.worldPosition + new Vector3(0, 1.5f, 0) + new Vector3(Random.Range(-2f,2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
            Projectile proj = newBullet.GetComponent<Projectile>();
            proj.isHit = false;
            proj.parent = this;
            proj.targetHit = null;

            switch (Localization.language) {
                case "English":
                    target.hudMessage.Add("Missed!", Color.white);
                    break;
                case "Russian":
                    target.hudMessage.Add("Промах!", Color.white);
                    break;
                case "French":
                    target.hudMessage.Add("Missed!", Color.white);
                    break;
                case "Chinese":
                    target.hudMessage.Add("Missed!", Color.white);
                    break;
            }

            yield return new WaitForSeconds(0.3f);
        }

        // Both hit and miss paths end here: the turret resets its turns, unlocks the camera and
        // passes control on.
        yield return new WaitForSeconds(0.5f);

        currentTurns = 0;
        BattleManager.instance.cameraScript.locked = false;
        BattleManager.instance.EnemyTurn();
    }
}
