/*
 * Drives one enemy unit in a turn-based grid battle: each frame it reacts to fog visibility, and
 * on its turn it idles, walks a patrol route, or picks a target and then moves, attacks or starts
 * its utility AI clients. Turn flow runs from StartTurn into AttackBehaviour or a path move, and
 * MoveRoutine can loop back into StartTurn through Continue while currentTurns remains; the
 * branches end in SkipTurn or Finish, which pass control back through BattleManager.EnemyTurn.
 * Alerts spread through ChangeState and CheckSenses to nearby members of
 * BattleManager.instance.stageEnemies, a shared list that aura, targeting and death bookkeeping
 * also read and change. Rare variants get boosted stats shortly after Start, and some of them run
 * a proximity aura whose stat bonuses are added and removed in matched pairs. Ranged and overwatch
 * shots spawn a projectile and wait for damageCompleted to turn true before they roll and apply
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Apex.AI.Components;
using Apex.AI;
using Apex;
/// <summary>
/// Also serves as the Apex AI context provider: GetContext gives the utility AI the EnemyContext
/// that Awake builds around this unit.
/// </summary>
public class EnemyAi : BattleUnit, IContextProvider {
    /// <summary>
    /// Cached transform, assigned only in Start, so any code that reads it, such as AuraControl,
    /// movement and rotation, must not run before Start.
    /// </summary>
    [HideInInspector]
    public Transform tr;
    /// <summary>
    /// Base damage before the 0.8–1.2 roll, the crit and the difficulty factor; effects, rare
    /// boosts and Damage auras also shift it, so each of those changes must be undone by exactly
    /// the amount it added.
    /// </summary>
    public int basicWeaponDamage;
    /// <summary>
    /// When non-empty, Start gives body one of these materials at random.
    /// </summary>
    public Material[] randomMaterials;
    public Renderer body;
    /// <summary>
    /// Display name; RareEffectDelayed adds a prefix and a suffix to it, and the AddEffect and
    /// RemoveEffect popups show it.
    /// </summary>
    public string enemyName;
    public string enemyNameRus;
    public string enemyNameCN;
    public string enemyNameFr;
    public string enemyNameGer;
    public string description;
    public string enemyDescriptionRus;
    public string enemyDescCN;
    /// <summary>
    /// Created once in Awake and returned for any AI id.
    /// </summary>
    IAIContext _context;
    /// <summary>
    /// Chooses how PsiPressure reacts to incoming psi pressure.
    /// </summary>
    public EnemyMindType enemyMindType;
    AudioSource source;
    public AudioClip[] footsteps;
    public AudioClip[] hurtSounds;
    public AudioClip[] idleSounds;
    public AudioClip[] deathSounds;
    public AudioClip attackSound;
    /// <summary>
    /// Health bar instance that Awake creates under the HUD parent; it is hidden while the unit is
    /// in fog and destroyed on death.
    /// </summary>
    GameObject bar;
    public GameObject aggroEffect;
    /// <summary>
    /// Set by RareEffectDelayed; on death a rare enemy also rolls extra loot.
    /// </summary>
    public bool isRare;
    /// <summary>
    /// Stays None unless RareEffectDelayed picks another value; any value other than None makes
    /// Update call AuraControl.
    /// </summary>
    public RareEffect rareEffect;
    /// <summary>
    /// Marker effect parented to the enemy when it turns rare; destroyed on death.
    /// </summary>
    GameObject rareEfCreated;
    /// <summary>
    /// Optional callback that Death runs once, before base.Death.
    /// </summary>
    public DeathAbility deathAbility;
    public delegate void DeathAbility();
    /// <summary>
    /// Values 1 to 3 unlock a Steam achievement on death; -1 or any other value unlocks none.
    /// </summary>
    public int bossAchievement = -1;
    /// <summary>
    /// Earliest time AuraControl may run again, so it runs at most every 0.5 seconds.
    /// </summary>
    float lastAuraCheck;
    /// <summary>
    /// Units that now hold this aura's bonus; being in the list is what stops a second bonus. The
    /// carrier itself can be in it, because the entry scan does not skip this unit.
    /// </summary>
    List<EnemyAi> auraAffected = new List<EnemyAi>();

    /// <summary>
    /// Selects the PsiPressure behaviour: normal, immune, doubled, or turned into half damage.
    /// </summary>
    public enum EnemyMindType
    {
        Standart,
        Robot,
        Swarm,
        PsiAnomaly
    }
    /// <summary>
    /// The rare modifier. RareEffectDelayed only draws values after None, and only Regeneration,
    /// Protection, Damage and Evasion get past the early return in AuraControl.
    /// </summary>
    public enum RareEffect
    {
        None,
        Regeneration,
        Protection,
        Damage,
        Evasion,
        Resilient,
        Angry,
        Fast
    }

    /// <summary>
    /// Idle skips its turns, Patrolling walks patrolPoints and Aggressive fights; ChangeState is
    /// the way into Aggressive that also alerts neighbours.
    /// </summary>
    public enum EnemyState
    {
        Idle,
        Aggressive,
        Patrolling
    }

    /// <summary>
    /// Starts Idle, so an enemy does nothing on its turns until sight, damage or a nearby enemy
    /// alerts it.
    /// </summary>
    public EnemyState state = EnemyState.Idle;
    /// <summary>
    /// Facing in eight 45-degree steps, kept in step with the transform by RotationToAngle and
    /// AngleToRotation.
    /// </summary>
    [HideInInspector]
    public EnemyRotation enemyRotation = EnemyRotation.DownLeft;
    /// <summary>
    /// Index into patrolPoints of the current patrol goal. It is advanced before use, so with more
    /// than one point the first patrol turn heads to index 1.
    /// </summary>
    int currentPP = 0;
    /// <summary>
    /// Empty by default, which makes the Patrolling branch skip the turn.
    /// </summary>
    Cell[] patrolPoints = new Cell[0];
    /// <summary>
    /// Lerp factor per second for turning toward the next path cell.
    /// </summary>
    public float rotationSpeed = 4;
    /// <summary>
    /// Holds the overwatch marker while one exists; it is destroyed when the enemy starts a turn,
    /// takes its overwatch shot, is damaged or dies.
    /// </summary>
    public GameObject overwatchEffect;
    [HideInInspector]
    public BattleUnit currentAttackTarget;
    /// <summary>
    /// Melee enemies pick the nearest target and may attack at once after a move; other enemies use
    /// scored ranged targeting.
    /// </summary>
    public bool isMelee = true;
    /// <summary>
    /// Hit chance in percent before range, cover and height; for melee it is the whole hit chance.
    /// Effects add to it and take it back off.
    /// </summary>
    public float accuracyBasic = 100;
    /// <summary>
    /// Added to BattleManager.addedExp on death; a rare enemy has it doubled and then increased by
    /// 30.
    /// </summary>
    public int expReward = 10;
    /// <summary>
    /// Earliest time the next footstep may play; while moving, footsteps are footstepsCooldown
    /// seconds apart.
    /// </summary>
    float lastFootstep;
    public float footstepsCooldown;
    /// <summary>
    /// Earliest time Update checks the fog again, every 0.1 seconds.
    /// </summary>
    float lastCheck;
    /// <summary>
    /// Objects switched off while the enemy is in fog.
    /// </summary>
    public GameObject[] visibleRenderers;
    /// <summary>
    /// Reverses target selection: a mind-controlled enemy targets other enemies and aggressive
    /// neutrals instead of player characters, and other enemies may target it.
    /// </summary>
    public bool mindControlled;
    [HideInInspector]
    public List<DroneShocker> AssignedShockers = new List<DroneShocker>();
    /// <summary>
    /// Optional utility AI component; its clients are started once a target is chosen and stopped
    /// by PauseAi.
    /// </summary>
    public UtilityAIComponent aiCLient;
    public EnemyAbility[] abilities;
    /// <summary>
    /// Cover cell reserved in BattleManager.plannedCovers; when set, it is released once a move
    /// ends on that cell.
    /// </summary>
    Cell plannedCover;
    /// <summary>
    /// Muzzle particles, projectile prefab and spawn point. A ranged turn attack without
    /// currentBullet ends the turn with no damage.
    /// </summary>
    public ParticleSystem currentMuzzleFire;
    public GameObject currentBullet;
    public Transform spawnPoint;
    /// <summary>
    /// Seconds waited for the attack animation before the hit is resolved.
    /// </summary>
    public float attackAnimationLength;
    /// <summary>
    /// Throttle so the armor-absorbed text appears at most once every 0.1 seconds.
    /// </summary>
    float lastcombatText;
    /// <summary>
    /// Objects switched on, and in the next array off, when the enemy dies.
    /// </summary>
    public GameObject[] deathActivateGos;
    public GameObject[] deathDeactivateGos;
    /// <summary>
    /// Result of the most recent SeeEnemies call.
    /// </summary>
    public BattleUnit[] currentSeen;
    /// <summary>
    /// Movement speed in world units per second along a path, before gameSpeed; patrol moves
    /// replace it after their first frame.
    /// </summary>
    public float runSpeed;
    /// <summary>
    /// Index of the path cell MoveRoutine is heading to.
    /// </summary>
    int currentPathPoint = 0;
    /// <summary>
    /// Lets a melee enemy attack straight away when its move ends next to the target.
    /// </summary>
    public bool canMeleeRush;
    /// <summary>
    /// When set, a patrol move stops partway along its path without calling Finish.
    /// </summary>
    public bool patrolsuddenBreak;
    /// <summary>
    /// Apex calls this to get the AI context. The id is ignored and the context from Awake is
    /// returned, so the result is null before Awake.
    /// </summary>
    public IAIContext GetContext(System.Guid aiId)
    {
        return _context;
    }
    /// <summary>
    /// Sets up what other components may need before Start: the AI context, the audio source and
    /// the HUD health bar. The bar follows followPos, which must already be set, and the animator
    /// runs at the global game speed.
    /// </summary>
    private void Awake()
    {
        _context = new EnemyContext(this);
        source = GetComponent<AudioSource>();
        bar = NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.enemyBarPrefab);
        healthBar = bar.GetComponentInChildren<UISlider>();
        bar.GetComponent<UIFollowTarget>().target = followPos;
        bar.SetActive(true);
        anim.speed = GameManager.instance.gameSpeed;
    }
    /// <summary>
    /// Keeps the set of units inside this rare enemy's aura up to date, at most twice a second.
    /// Units within 10 units of distance join and get the bonus once; they leave only beyond 10.5
    /// or on death, so a unit standing near the 10-unit edge does not drop in and out on every
    /// check. Regeneration carriers track members here without a stat bonus, and StartTurn heals
    /// those members instead.
    /// </summary>
    void AuraControl() {
        if (Time.time > lastAuraCheck) {
            lastAuraCheck = Time.time + 0.5F;
            // Resilient, Angry and Fast have no aura and stop here, after the timer has been
            // reset.
            if (rareEffect != RareEffect.Regeneration && rareEffect != RareEffect.Protection && rareEffect != RareEffect.Damage && rareEffect != RareEffect.Evasion) {
                return;
            }
            for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
                // Dead units are never added. Distance is measured between transforms, not between
                // cells.
                if (Vector3.Distance(tr.position, BattleManager.instance.stageEnemies[i].tr.position) <= 10 && !auraAffected.Contains(BattleManager.instance.stageEnemies[i]) && !BattleManager.instance.stageEnemies[i].isDead) {
                    auraAffected.Add(BattleManager.instance.stageEnemies[i]);

                    // Each bonus is added once on entry, and the auraAffected list stops it
                    // stacking. RemoveAuraBonus must subtract exactly the same amounts.
                    switch (rareEffect) {
                        case RareEffect.Protection:
                            BattleManager.instance.stageEnemies[i].armor += 3;
                            break;
                        case RareEffect.Damage:
                            BattleManager.instance.stageEnemies[i].basicWeaponDamage += 5;
                            break;
                        case RareEffect.Evasion:
                            BattleManager.instance.stageEnemies[i].dodgeChance += 5;
                            break;
                    }
                }
            }

            // Removal pass: drops units that moved beyond 10.5 or died, and takes back their
            // bonus.
            for (int i = 0; i < auraAffected.Count; i++) {
                if (Vector3.Distance(tr.position, auraAffected[i].tr.position) > 10.5f || auraAffected[i].isDead) {
                    RemoveAuraBonus(auraAffected[i]);
                    auraAffected.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Takes back from the ally the bonus that AuraControl gave it on entry.
    /// </summary>
    void RemoveAuraBonus(EnemyAi ally) {
        // Reads the carrier's current rareEffect, so that value must not change while units are
        // tracked, or a different stat would be reduced from the one that was raised.
        switch (rareEffect) {
            case RareEffect.Protection:
                ally.armor -= 3;
                break;
            case RareEffect.Damage:
                ally.basicWeaponDamage -= 5;
                break;
            case RareEffect.Evasion:
                ally.dodgeChance -= 5;
                break;
        }
    }
    /// <summary>
    /// Scales or redirects psi pressure by mind type. With amount 15: Standart passes 15 to the
    /// base, Swarm passes 30, PsiAnomaly takes (int)7.5 = 7 direct damage, and Robot only shows an
    /// immunity text.
    /// </summary>
    public override void PsiPressure(int amount)
    {
        switch (enemyMindType)
        {
            case EnemyMindType.Standart:
                base.PsiPressure(amount);
                break;
            case EnemyMindType.PsiAnomaly:
                // The damage is credited to the first current character, so currentCharacters must
                // not be empty here.
                Damage((int)(amount / 2F), BattleManager.instance.currentCharacters[0]);
                break;
            case EnemyMindType.Robot:
                hudMessage.Add("Immune to psi-pressure", new Color(1, 0, 1), 0);
                break;
            case EnemyMindType.Swarm:
                base.PsiPressure(amount * 2);
                break;
        }
    }
    /// <summary>
    /// Caches the transform first, because RotationToAngle and everything after it use tr, then
    /// picks and applies a random facing, creates the HUD text, picks a body material and may roll
    /// rarity.
    /// </summary>
    public virtual void Start() {
        tr = transform;
        // The integer Random.Range excludes 8, so the cast receives a value from 0 to 7.
        enemyRotation = (EnemyRotation)Random.Range(0, 8);
        RotationToAngle();
        CreateHudText();

        if (randomMaterials.Length > 0)
        {
            body.material = randomMaterials[Random.Range(0, randomMaterials.Length)];
        }

        // Rarity roll: only above difficulty 1, under 300 max health and for savedType up to 10.
        // The chance is 3 plus the difficulty in percent, so difficulty 2 gives 5%.
        // RareEffectDelayed applies the result 0.1 seconds later.
        if (GameManager.instance.currentDifficulty > 1 && maxHealth < 300 && BattleManager.instance.savedType <= 10 &&Random.Range(0, 100F) < 3+GameManager.instance.currentDifficulty) {
            StartCoroutine(RareEffectDelayed());
        }

        if (Random.Range(0, 100F) < 0 && BattleManager.instance.savedType <= 10 && movementSpeed > 0 && maxHealth<300 && BattleManager.instance.currentMission == MissionType.KillEveryone) {
            state = EnemyState.Patrolling;
            List<Cell> patrolCells = new List<Cell>();
            // Patrol route: one cell per dungeon tile, taken at the tile bounds' centre shifted by
            // one unit in x and z and flattened to height 0.
            for (int i = 0; i < GeneratedBattleManager.gInstance.dungeonCreated.AllTiles.Count; i++) {
                Vector3 tileCenter = GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].Bounds.center+new Vector3(1,0,1);
                tileCenter.y = 0;
                patrolCells.Add(BattleManager.instance.GetCell(tileCenter));
            }
            // Swaps each entry with one at a random index, which shuffles the order of the route.
            for (int i = 0; i < patrolCells.Count; i++) {
                Cell temp = patrolCells[i];
                int randomIndex = Random.Range(0, patrolCells.Count);
                patrolCells[i] = patrolCells[randomIndex];
                patrolCells[randomIndex] = temp;
            }
            patrolPoints = patrolCells.ToArray();
        }
    }
    /// <summary>
    /// Turns the enemy into a rare variant: it picks a modifier, doubles expReward and adds 30 (10
    /// becomes 50), renames the enemy, scales it by 1.25 and attaches the marker effect. Health is
    /// multiplied and then cast to int, so at 1.4x a 100/100 enemy becomes 140/140 and an injured
    /// 55/100 becomes 77/140.
    /// </summary>
    IEnumerator RareEffectDelayed() {
        yield return new WaitForSeconds(0.1F);


        isRare = true;
        // The integer range is 1 to 7 inclusive, so None is never chosen and each other modifier
        // has a 1 in 7 chance.
        rareEffect = (RareEffect)Random.Range(1, 8);
        expReward *= 2;
        expReward += 30;
        // Only the English and Russian names and descriptions change; the other language fields
        // keep their plain text.
        enemyName = "Rare " + enemyName;
        enemyNameRus = "Редкий " + enemyNameRus;
        transform.localScale *= 1.25F;
        rareEfCreated = Instantiate(BattleManager.instance.interfaceEffects[19], transform.position + new Vector3(0, 0.25F, 0), Quaternion.Euler(-90, 0, 0));
        rareEfCreated.transform.parent = transform;
        switch (rareEffect) {
            // Resilient has the largest health boost: 1.8x health and 1.3x damage, so 100 health
            // and 10 damage become 180 and 13.
            case RareEffect.Resilient:
                enemyName += " survivor";
                enemyNameRus += " выживший";
                currentHealth = (int)(currentHealth*1.8F);
                maxHealth = (int)(maxHealth * 1.8F);
                basicWeaponDamage = (int)(basicWeaponDamage * 1.3F);
                description += ", increased health";
                enemyDescriptionRus += ", бонус здоровья";
                break;
            // Angry favours damage: 1.4x health and 1.6x damage, so 10 damage becomes 16.
            case RareEffect.Angry:
                currentHealth = (int)(currentHealth * 1.4F);
                maxHealth = (int)(maxHealth * 1.4F);
                enemyName += " destroyer";
                enemyNameRus += " уничтожитель";
                basicWeaponDamage = (int)(basicWeaponDamage * 1.6F);
                description += ", increased damage";
                enemyDescriptionRus += ", бонус урона";
                break;
            // Fast adds 3 to movementSpeed, which widens both the movementSpeed * 6 pathfinding
            // limit and the cells it can cover per turn.
            case RareEffect.Fast:
                currentHealth = (int)(currentHealth * 1.4F);
                maxHealth = (int)(maxHealth * 1.4F);
                basicWeaponDamage = (int)(basicWeaponDamage * 1.3F);
                enemyName += " runner";
                enemyNameRus += " бегун";
                movementSpeed += 3;
                description += ", increased speed";
                enemyDescriptionRus += ", бонус скорости";
                break;
            // The four aura modifiers share the 1.4x health and 1.3x damage boost; their aura
            // effect comes from AuraControl and StartTurn.
            case RareEffect.Regeneration:
                currentHealth = (int)(currentHealth * 1.4F);
                maxHealth = (int)(maxHealth * 1.4F);
                basicWeaponDamage = (int)(basicWeaponDamage * 1.3F);
                enemyName += " healer";
                enemyNameRus += " лекарь";
                description += ", aura of regeneration";
                enemyDescriptionRus += ", аура регенерации";
                break;
            case RareEffect.Protection:
                currentHealth = (int)(currentHealth * 1.4F);
                maxHealth = (int)(maxHealth * 1.4F);
                basicWeaponDamage = (int)(basicWeaponDamage * 1.3F);
                enemyName += " defender";
                enemyNameRus += " защитник";
                description += ", aura of armor";
                enemyDescriptionRus += ", аура брони";
                break;
            case RareEffect.Damage:
                currentHealth = (int)(currentHealth * 1.4F);
                maxHealth = (int)(maxHealth * 1.4F);
                basicWeaponDamage = (int)(basicWeaponDamage * 1.3F);
                enemyName += " commander";
                enemyNameRus += " командир";
                description += ", aura of damage";
                enemyDescriptionRus += ", аура урона";
                break;
            case RareEffect.Evasion:
                currentHealth = (int)(currentHealth * 1.4F);
                maxHealth = (int)(maxHealth * 1.4F);
                basicWeaponDamage = (int)(basicWeaponDamage * 1.3F);
                enemyName += " evader";
                enemyNameRus += " уклоняющийся";
                description += ", aura of dodge";
                enemyDescriptionRus += ", аура уклонения";
                break;
        }

    }

    /// <summary>
    /// Entry point for this enemy's turn and for follow-up moves through Continue. A finished
    /// battle, a stun or death skips the turn at once; otherwise any standing overwatch is
    /// cancelled before the state decides what happens.
    /// </summary>
    public virtual void StartTurn() {
        if (BattleManager.instance.ended || isStunned || isDead) {
            SkipTurn();
            return;
        }
        // Overwatch lasts only until this enemy's next turn.
        onOWBreak = false;
        onOverwatch = false;
        if (overwatchEffect) {
            Destroy(overwatchEffect);
        }
        switch (state) {
            case EnemyState.Idle:
                SkipTurn();
                break;
            case EnemyState.Patrolling:

                if (patrolPoints.Length == 0) { SkipTurn();
                    return;
                }
                // Advances to the next patrol point and wraps to 0 after the last one.
                if (currentPP < patrolPoints.Length - 1) { currentPP++; }else { currentPP = 0; }

                // Aims near the patrol point with up to 4 units of random offset in x and z, then
                // snaps to the closest walkable cell within 3.5 units of that spot; if there is
                // none, the turn is skipped.
                Vector3 randomPos = patrolPoints[currentPP].worldPosition + new Vector3(Random.Range(-4F, 4F), 0, Random.Range(-4F, 4F));

                List<Cell> around = new List<Cell>();
                // Scans the whole grid, so the cost grows with the size of the map.
                for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++) {
                    for (int z = 0; z < BattleManager.instance.cells.GetLength(1); z++) {
                        if (Vector3.Distance(BattleManager.instance.cells[x, z].worldPosition, randomPos) < 3.5F && BattleManager.instance.cells[x, z].content == CellContent.Walkable) {
                            around.Add(BattleManager.instance.cells[x, z]);
                        }
                    }
                }
                if (around.Count > 0) {
                    float minDist = 999;
                    int nearestIndex = 0;
                    for (int i = 0; i < around.Count; i++) {
                        if (Vector3.Distance(around[i].worldPosition, randomPos) < minDist) {
                            minDist = Vector3.Distance(around[i].worldPosition, randomPos);
                            nearestIndex = i;
                        }
                    }
                    
                    // Patrol moves use up the turn: with currentTurns at 0, MoveRoutine ends with
                    // Finish instead of Continue.
                    currentTurns = 0;
                    // The search only uses cells from GetLimitedCells with movementSpeed * 6 as
                    // its limit; a path of one cell or none counts as no move and skips the turn.
                    Cell[] path = Pathfinding.instance.PathFinding(currentCell.x, currentCell.y, around[nearestIndex].x, around[nearestIndex].y, BattleManager.instance.GetLimitedCells(currentCell.x, currentCell.y, movementSpeed * 6));

                    if (path != null && path.Length > 1) {
                        Move(path);
                    }else { SkipTurn(); return; }
                }else { SkipTurn();return;}

                break;
            // Aggressive: the attack logic runs first, then a Regeneration carrier heals each
            // living tracked unit by 3% of that unit's max health, at least 1. For example, 120
            // max health heals 3 and 20 max health heals 1.
            case EnemyState.Aggressive:
                AttackBehaviour();
                if (rareEffect == RareEffect.Regeneration) {
                    for (int i = 0; i < auraAffected.Count; i++) {
                        if (!auraAffected[i].isDead)
                        {
                            int heal = (int)Mathf.Max(1,auraAffected[i].maxHealth*0.03F);
                            auraAffected[i].OnHeal(heal);
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Only a change into Aggressive from another state raises the alert: an aggro marker 2.1 units
    /// above the unit, a 50% chance of an idle sound, and an Aggressive change for every enemy
    /// within 15 units.
    /// </summary>
    public void ChangeState(EnemyState newState) {
        bool playerSpotted = false;
        if (state != EnemyState.Aggressive && newState == EnemyState.Aggressive) {
            Instantiate(aggroEffect, tr.position + new Vector3(0, 2.1F, 0), Quaternion.identity);

            if (idleSounds.Length > 0 && Random.Range(0,100F)<50F) {
                source.PlayOneShot(idleSounds[Random.Range(0, idleSounds.Length)]);
            }
            playerSpotted = true;
        }

        // state is set before the others are alerted, so when the cascade comes back to this
        // enemy, directly or through a neighbour, the transition check fails and the recursion
        // stops. Each alerted enemy in turn alerts everything within its own 15 units, so one
        // alert can spread across the map.
        state = newState;

        if (playerSpotted) {
            for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
                if (Vector3.Distance(tr.position, BattleManager.instance.stageEnemies[i].tr.position) < 15) {
                    BattleManager.instance.stageEnemies[i].ChangeState(EnemyState.Aggressive);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes fog visibility every 0.1 seconds instead of every frame. While the unit is hidden,
    /// the listed objects and the health bar are off and invisible is set; AttackBehaviour and the
    /// patrol speed both read it.
    /// </summary>
    public virtual void Update()
    {
        if (Time.time > lastCheck)
        {
            lastCheck = Time.time + 0.1F;
            invisible = BattleManager.instance.fowScript.IsInFog(tr.position, 0.2F);
            for (int i = 0; i < visibleRenderers.Length; i++)
            {
                visibleRenderers[i].SetActive(!invisible);
            }
            if (bar)
                bar.SetActive(!invisible);
        }

        // Any rare enemy calls AuraControl here; modifiers without an aura return inside it after
        // the timer check.
        if (rareEffect != RareEffect.None && !isDead) {
            AuraControl();
        }
    }

    /// <summary>
    /// Runs SeeEnemies. If anything is seen, it alerts every enemy within 10 units by cell
    /// position, turns Aggressive itself, then picks a target with the ranged scoring. MoveRoutine
    /// calls this after each patrol step and at the end of every move; nothing changes when nothing
    /// is seen.
    /// </summary>
    public void CheckSenses()
    {
        var detected = SeeEnemies();
        if (detected.Length > 0)
        {
            if (state != EnemyState.Aggressive)
            {
                for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
                {
                    if (Vector3.Distance(BattleManager.instance.stageEnemies[i].currentCell.worldPosition, currentCell.worldPosition) <= 10)
                    {
                        BattleManager.instance.stageEnemies[i].ChangeState(EnemyState.Aggressive);
                    }
                }
                ChangeState(EnemyState.Aggressive);
            }
            currentAttackTarget = GetOptimalTarget(detected);
        }
    }

    void AttackBehaviour() {
        if (idleSounds.Length > 0 && Random.Range(0, 100F) < 50F)
        {
            source.PlayOneShot(idleSounds[Random.Range(0, idleSounds.Length)]);
        }
        // Unless the player uses the free camera, the camera stops and centres on this enemy for
        // its turn; SkipTurn clears the centre again.
        selectionEffect.SetActive(true);
        if (!GameCameraMovement.instance.freeCamera) {
            BattleManager.instance.cameraScript.moving = false;
            BattleManager.instance.cameraScript.centerVector = tr;
        }
        // Candidates are player characters unless this enemy is mind-controlled, aggressive
        // neutrals, and other enemies when either side is mind-controlled; the enemy itself is
        // left out.
        List<BattleUnit> candidates = new List<BattleUnit>();

        if (!mindControlled)
        {
            for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
            {
                candidates.Add(BattleManager.instance.currentCharacters[i]);
            }
        }

        for (int i = 0; i < BattleManager.instance.neutralTargets.Count; i++) {
            if (BattleManager.instance.neutralTargets[i].isAggro)
            {
                candidates.Add(BattleManager.instance.neutralTargets[i]);
            }
        }

        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
            if (BattleManager.instance.stageEnemies[i].mindControlled || mindControlled)
            {
                if (BattleManager.instance.stageEnemies[i] != this)
                {
                    candidates.Add(BattleManager.instance.stageEnemies[i]);
                }
            }
        }
        
        if (candidates.Count == 0) { SkipTurn(); return; }
        // Melee picks the nearest living target, then starts the utility AI clients.
        if (isMelee)
        {
            currentAttackTarget = GetOptimalMeleeTarget(candidates.ToArray());

            if (currentAttackTarget == null) {
                SkipTurn();
                return;
            }
            // The clients are started again on every aggressive turn that has a target.
            if (aiCLient != null) {
                for (int i = 0; i < aiCLient.clients.Length; i++)
                {
                    aiCLient.clients[i].Start();
                }
            }
        }
        else
        {
            // Ranged: when the chosen target is more than 14 away by GetDistance, the enemy walks
            // toward a cell next to it and the AI clients are not started; a ranged enemy hidden
            // in fog within that range skips its turn.
            currentAttackTarget = GetOptimalTarget(candidates.ToArray());

            if (currentAttackTarget == null)
            {
                SkipTurn();
                return;
            }
            if (BattleManager.instance.GetDistance(currentAttackTarget.currentCell, currentCell) > 14)
            {
                FindPathToTarget(currentAttackTarget.currentCell, true);
                return;
            }
            else if (invisible)
            {
                SkipTurn();
                return;
            }

            if (aiCLient != null) {
                for (int i = 0; i < aiCLient.clients.Length; i++)
                {
                    aiCLient.clients[i].Start();
                }
            }
        }
    }
    /// <summary>
    /// Stops every client of the utility AI component; does nothing when there is no component.
    /// </summary>
    public void PauseAi() {
        if (aiCLient != null)
        {
            for (int i = 0; i < aiCLient.clients.Length; i++)
            {
                aiCLient.clients[i].Stop();
            }
        }
    }
    /// <summary>
    /// Decides whether to go on overwatch instead of acting, based on the cover the target has from
    /// this enemy. Big cover gives a 30% roll and small cover 15%, and any case that fails those
    /// gets a flat 10% roll, so the totals are 37% with big cover, 23.5% with small cover and 10%
    /// otherwise. Going on overwatch ends the turn through SkipTurn and returns true;
    /// currentAttackTarget must be set.
    /// </summary>
    public bool maybeOverwatch() {
        if (BattleManager.instance.CoverFrom(currentAttackTarget.currentCell, currentCell).cover == Cover.Big && Random.Range(0,100F)<30) {
            onOverwatch = true;
            // Languages not listed show no text, but overwatch still starts.
            switch (Localization.language) {
                case "English":
                    hudMessage.Add("Overwatch!", Color.white, 0F);
                    break;
                case "Russian":
                    hudMessage.Add("Надзор!", Color.white, 0F);
                    break;
                case "Chinese":
                    hudMessage.Add("侦查!", Color.white, 0F);
                    break;
                case "French":
                    hudMessage.Add("surveillance!", Color.white, 0F);
                    break;
                case "German":
                    hudMessage.Add("Overwatch!", Color.white, 0F);
                    break;
            }
            SkipTurn();
            // Keeps the marker so that StartTurn, Damage, Death and the overwatch shot can remove
            // it.
            overwatchEffect = Instantiate(BattleManager.instance.interfaceEffects[24], tr.position, Quaternion.identity);
            return true;
        }else if (BattleManager.instance.CoverFrom(currentAttackTarget.currentCell, currentCell).cover == Cover.Small && Random.Range(0, 100F) < 15) {
            onOverwatch = true;

            switch (Localization.language)
            {
                case "English":
                    hudMessage.Add("Overwatch!", Color.white, 0F);
                    break;
                case "Russian":
                    hudMessage.Add("Надзор!", Color.white, 0F);
                    break;
                case "Chinese":
                    hudMessage.Add("侦查!", Color.white, 0F);
                    break;
                case "French":
                    hudMessage.Add("surveillance!", Color.white, 0F);
                    break;
                case "German":
                    hudMessage.Add("Overwatch!", Color.white, 0F);
                    break;
            }
            SkipTurn();
            overwatchEffect = Instantiate(BattleManager.instance.interfaceEffects[24], tr.position, Quaternion.identity);
            return true;
        }
        if (Random.Range(0, 100F) < 10)
        {
            onOverwatch = true;
            switch (Localization.language)
            {
                case "English":
                    hudMessage.Add("Overwatch!", Color.white, 0F);
                    break;
                case "Russian":
                    hudMessage.Add("Надзор!", Color.white, 0F);
                    break;
                case "Chinese":
                    hudMessage.Add("侦查!", Color.white, 0F);
                    break;
                case "French":
                    hudMessage.Add("surveillance!", Color.white, 0F);
                    break;
                case "German":
                    hudMessage.Add("Overwatch!", Color.white, 0F);
                    break;
            }
            SkipTurn();
            overwatchEffect = Instantiate(BattleManager.instance.interfaceEffects[24], tr.position, Quaternion.identity);
            return true;
        }
        return false;
    }
    /// <summary>
    /// First finds the nearest living target by GetDistance, then lets the first living priority
    /// target within 8 replace it whatever its distance. When every target is dead, bestIndex stays
    /// 0 and the first entry is returned.
    /// </summary>
    BattleUnit GetOptimalMeleeTarget(BattleUnit[] targets) {

        int bestIndex = 0;
        float minDist = 999;
        for (int j = 0; j < targets.Length; j++) {
            if (!targets[j].isDead && BattleManager.instance.GetDistance(currentCell, targets[j].currentCell) < minDist)
            {
                bestIndex = j;
                minDist = BattleManager.instance.GetDistance(currentCell, targets[j].currentCell);
            }
        }

        // The priority pass stops at the first match, so list order decides between several
        // priority targets.
        for (int j = 0; j < targets.Length; j++)
        {
            if (targets[j].priorityTarget && BattleManager.instance.GetDistance(currentCell, targets[j].currentCell) < 8 && !targets[j].isDead)
            {
                bestIndex = j;
                minDist = BattleManager.instance.GetDistance(currentCell, targets[j].currentCell);
                break;
            }
        }
        return targets[bestIndex];
    }

    /// <summary>
    /// Scores each target and returns the best one, unless there is a living priority target
    /// anywhere in the list, which wins outright with no range limit. The score is a cover term (10
    /// open, 4 small, 1 big, judged from the cell GetCoverShootingCell picks) plus a distance term
    /// plus 5 for the current target; dead targets and those more than 14 away drop to -100. With
    /// the distance term at its cap, an exposed current target scores 10 + 10 + 5 = 25, while one
    /// in big cover scores 1 + 10 = 11.
    /// </summary>
    BattleUnit GetOptimalTarget(BattleUnit[] targets) {
        List<float> scores = new List<float>();
        for (int i = 0; i < targets.Length; i++) {
            scores.Add(0);
            switch (BattleManager.instance.CoverFrom(targets[i].currentCell, BattleManager.instance.GetCoverShootingCell(currentCell,targets[i].currentCell)).cover) {
                case Cover.None:
                    scores[i] += 10;
                    break;
                case Cover.Small:
                    scores[i] += 4;
                    break;
                case Cover.Big:
                    scores[i] += 1;
                    break;
            }
            // For a distance d the term is d / 3 + 10, limited to the range 1 to 10; for d = 6
            // that is 12, capped to 10.
            scores[i] += Mathf.Clamp(BattleManager.instance.GetDistance(targets[i].currentCell, currentCell) / 3F+10, 1, 10);
            if (currentAttackTarget != null)
            {
                if (currentAttackTarget == targets[i])
                {
                    scores[i] += 5;
                }
            }
            if (targets[i].isDead) {
                scores[i] = -100;
            }
            if (BattleManager.instance.GetDistance(targets[i].currentCell, currentCell) > 14)
            {
                scores[i] = -100;
            }
        }
        // bestIndex starts at -1, so when every score is -100 no index is chosen here.
        float maxScore = -1;
        int bestIndex = -1;

        for (int i = 0; i < targets.Length; i++) {
            if (scores[i] > maxScore) {
                maxScore = scores[i];
                bestIndex = i;
            }
        }

        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].priorityTarget && !targets[i].isDead)
            {
                bestIndex = i;
                break;
            }
        }
        // Mathf.Max keeps the index at 0 or above, so a non-empty array always yields an entry.
        return targets[Mathf.Max(0,bestIndex)];
    }

    /// <summary>
    /// Moves toward target within this turn's movement budget. With stopBefore, the destination
    /// becomes the nearest reachable walkable neighbour of the target instead of the target cell
    /// itself. The whole path is walked when currentTurns * movementSpeed covers it; otherwise the
    /// path is cut to that many cells and the turns are used up. A movementSpeed of 0 or less skips
    /// the turn.
    /// </summary>
    public void FindPathToTarget(Cell target, bool stopBefore) {
        if (movementSpeed <= 0) {
            SkipTurn();
            return;
        }

        if (stopBefore) {
            // The eight surrounding offsets. A neighbour counts only when it lies inside the grid,
            // is walkable and is within one level of the target. The bounds test uses > 0, so
            // cells in row or column 0 are left out.
            Vector2[] neighbourOffsets = new Vector2[8] { new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1),   new Vector2(-1, 0), new Vector2(1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1) };
            List<Cell> neighbours = new List<Cell>();
            for (int i = 0; i < 8; i++)
            {
                int nx = (target.x + (int)neighbourOffsets[i].x);
                int ny = (target.y + (int)neighbourOffsets[i].y);
                if (nx > 0 && ny > 0 && nx < BattleManager.instance.cells.GetLength(0) && ny < BattleManager.instance.cells.GetLength(1)) {
                    if (BattleManager.instance.cells[nx, ny].content == CellContent.Walkable && Mathf.Abs(BattleManager.instance.cells[nx, ny].level - target.level)<2)
                    {
                        neighbours.Add(BattleManager.instance.cells[nx, ny]);
                    }
                }
            }
            // Bubble sort by GetDistance from the current cell, nearest first; with two or fewer
            // neighbours the list keeps its scan order.
            if (neighbours.Count > 2) {
                for (int n = 0; n < neighbours.Count - 1; n++)
                {
                    for (int m = neighbours.Count - 2; m >= 0; m--)
                    {
                        if (BattleManager.instance.GetDistance(currentCell, neighbours[m]) > BattleManager.instance.GetDistance(currentCell, neighbours[m + 1]))
                        {
                            Cell temp = neighbours[m];
                            neighbours[m] = neighbours[m + 1];
                            neighbours[m + 1] = temp;
                        }
                    }
                }
            }

            bool found = false;
            // The first neighbour in that order whose path has more than one cell becomes the
            // destination; when none has such a path, the turn is skipped.
            for (int i = 0; i < neighbours.Count; i++)
            {
                Cell[] candidatePath = Pathfinding.instance.PathFinding(currentCell.x, currentCell.y, neighbours[i].x, neighbours[i].y, BattleManager.instance.GetLimitedCells(currentCell.x, currentCell.y, movementSpeed * 6));
                if (candidatePath != null && candidatePath.Length > 1)
                {
                    found = true;
                    target = neighbours[i];
                    break;
                }
            }
            if (!found) {
                SkipTurn();
                return;
            }
        }

        Cell[] path = Pathfinding.instance.PathFinding(currentCell.x, currentCell.y, target.x, target.y, BattleManager.instance.GetLimitedCells(currentCell.x, currentCell.y, movementSpeed * 6));

            if (path == null || path.Length < 2) {
                SkipTurn();
                return;
            }
            // Budget in path cells: currentTurns 2 and movementSpeed 4 give 8. A budget of 1 or
            // less skips the turn.
            int currentMovement = currentTurns * movementSpeed;

            if (currentMovement <= 1) {
                SkipTurn();
                return;
            }
            // With a budget of 8, a 6-cell path is walked whole and currentTurns drops by ceil(6 /
            // 4) = 2, to 0; an 11-cell path is cut to its first 8 cells and currentTurns is set to
            // 0. Any turns left over make MoveRoutine call Continue when the move ends.
            if (currentMovement >= path.Length)
            {
                Move(path);
                currentTurns -= Mathf.CeilToInt((float)path.Length / (float)movementSpeed);

            }
            else
            {
                Cell[] limitedPath = new Cell[currentMovement];
                for (int i = 0; i < currentMovement; i++) {
                    limitedPath[i] = path[i];
                }

                currentTurns = 0;
                Move(limitedPath);
            }
    }
    /// <summary>
    /// Turns to the target and starts the melee routine; currentAttackTarget must be set.
    /// </summary>
    public virtual void BasicAttack() {
        LookAt(currentAttackTarget.currentCell);
        StartCoroutine(BasicAttackRoutine());
    }
    /// <summary>
    /// Turns to the target and starts the ranged routine; currentAttackTarget must be set.
    /// </summary>
    public virtual void RangedAttack() {
        LookAt(currentAttackTarget.currentCell);
        StartCoroutine(RangedAttackRoutine());
    }
    /// <summary>
    /// Hit chance in percent against a cell: accuracyBasic scaled by the range table, then adjusted
    /// for cover and height. If accuracyBasic is 100 and the table gives 0.8, the chance starts at
    /// 80, small cover makes it 40, and standing one level higher adds 10 for 50. The final value
    /// is not clamped, so a chance over 100 always hits and being below the target can push it
    /// under 0.
    /// </summary>
    public float GetAccuracy(Cell cellToAttack) {
        float accuracy = accuracyBasic;
        // Distance is capped at 19, so Character.EnemyAccuracy needs at least 20 entries.
        int dist = Mathf.Min(BattleManager.instance.GetDistance(currentCell, cellToAttack), 19);
        float rangeFactor = 1;
        rangeFactor = Character.EnemyAccuracy[dist];

        accuracy *= rangeFactor;

        // Cover counts only beyond a distance of 2. With no cover, a cover cell on the target's
        // level gives +25 and one on another level gives -30; each Max call keeps a penalty from
        // going below 0.
        if (dist > 2)
        {
            Cell coverCell = BattleManager.instance.CoverFrom(cellToAttack, BattleManager.instance.GetCoverShootingCell(currentCell, cellToAttack));
            switch (coverCell.cover)
            {
                case Cover.None:
                    if (coverCell.level == cellToAttack.level)
                        accuracy += 25;
                    else
                        accuracy = Mathf.Max(0, accuracy - 30);
                    break;
                case Cover.Small:
                    accuracy = Mathf.Max(0, accuracy - 40);
                    break;
                case Cover.Big:
                    accuracy = Mathf.Max(0, accuracy - 80);
                    break;
            }
        }

        // Each level above the target adds 10, and each level below it subtracts 10.
        if (currentCell.level != cellToAttack.level)
        {
            int levelDifference = (currentCell.level - cellToAttack.level);
            accuracy += levelDifference * 10;
        }

        return accuracy;
    }
    /// <summary>
    /// Plays out one ranged turn attack: camera and sound, a short pause and the attack animation,
    /// then a hit roll against GetAccuracy and a dodge roll against the target's dodgeChance. A hit
    /// fires a projectile marked to hit, waits for damageCompleted and then applies rolled damage;
    /// a miss fires a scattered projectile, shows a miss text and may mark cover to break. The turn
    /// ends with Finish after the camera is freed.
    /// </summary>
    IEnumerator RangedAttackRoutine()
    {
        BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, currentAttackTarget.currentCell);
        source.PlayOneShot(attackSound);

        yield return new WaitForSeconds(0.25F / GameManager.instance.gameSpeed);
        anim.SetTrigger("attack");
        yield return new WaitForSeconds(attackAnimationLength);

        // Attacking uses up all remaining turns.
        currentTurns = 0;
        float accCurrent = GetAccuracy(currentAttackTarget.currentCell);
        if (Random.Range(0, 100F) < accCurrent && Random.Range(0,100F) >= currentAttackTarget.dodgeChance)
        {
            // Cleared before the projectile spawns; the loop below polls every 0.05 seconds until
            // it turns true again, and only then is damage rolled.
            damageCompleted = false;

            if (currentMuzzleFire)
            {
                currentMuzzleFire.Play();
            }

            // Without a projectile prefab the turn ends through SkipTurn with no damage.
            if (!currentBullet) { SkipTurn(); yield break; }

            GameObject newBullet = Instantiate(currentBullet, spawnPoint.position, spawnPoint.rotation);
            newBullet.transform.LookAt(currentAttackTarget.currentCell.worldPosition + new Vector3(0, 1.5F, 0));
            Projectile proj = newBullet.GetComponent<Projectile>();
            proj.isHit = true;
            proj.parent = this;
            proj.targetHit = currentAttackTarget;

            while (!damageCompleted) {
                yield return new WaitForSeconds(0.05F);
            }

            // Damage roll: base times 0.8–1.2, then 1.5x on a crit, then the difficulty factor
            // from isHardcore (-1: 0.7, 0: 1, 1: 1.25, 2: 1.6, any other value 1), with a cast to
            // int after each step. Base 10 with a roll of 1.1 gives 11, a crit makes it 16, and
            // isHardcore 1 makes it 20.
            int damageAdd = (int)(basicWeaponDamage * Random.Range(0.8F, 1.2F));
            if (Random.Range(0F, 100F) < critChance)
            {
                damageAdd = (int)(damageAdd * 1.5f);
                switch (Localization.language)
                {
                    case "English":
                        currentAttackTarget.hudMessage.Add("CRITICAL!", Color.yellow, 0);
                        break;
                    case "Russian":
                        currentAttackTarget.hudMessage.Add("КРИТ!", Color.yellow, 0);
                        break;
                    case "Chinese":
                        currentAttackTarget.hudMessage.Add("危急!", Color.white, 0);
                        break;
                    case "French":
                        currentAttackTarget.hudMessage.Add("critique!", Color.yellow, 0);
                        break;
                    case "German":
                        currentAttackTarget.hudMessage.Add("kritisch!", Color.yellow, 0);
                        break;
                }
            }
            float diffDamKoef = 1;
            switch (GameManager.instance.isHardcore)
            {
                case -1:
                    diffDamKoef = 0.7F;
                    break;
                case 0:
                    diffDamKoef = 1F;
                    break;
                case 1:
                    diffDamKoef = 1.25F;
                    break;
                case 2:
                    diffDamKoef = 1.6F;
                    break;
            }
            damageAdd = (int)(damageAdd * diffDamKoef);
            currentAttackTarget.Damage(damageAdd, this);
        }
        else
        {
            if (currentMuzzleFire)
            {
                currentMuzzleFire.Play();
            }

            if (!currentBullet) { SkipTurn(); yield break; }
            GameObject newBullet = Instantiate(currentBullet, spawnPoint.position, spawnPoint.rotation);
            // A miss aims at a point offset by up to 2 units on each axis, so the shot visibly
            // goes wide.
            newBullet.transform.LookAt(currentAttackTarget.currentCell.worldPosition + new Vector3(0, 1.5F, 0) + new Vector3(Random.Range(-2F, 2F), Random.Range(-2F, 2F), Random.Range(-2F, 2F)));

            Projectile proj = newBullet.GetComponent<Projectile>();
            proj.isHit = false;
            proj.parent = this;
            proj.targetHit = null;

            switch (Localization.language)
            {
                case "English":
                    currentAttackTarget.hudMessage.Add("Missed!", Color.white, 0);
                    break;
                case "Russian":
                    currentAttackTarget.hudMessage.Add("Промах!", Color.white, 0);
                    break;
                case "French":
                    currentAttackTarget.hudMessage.Add("manqué!", Color.white, 0);
                    break;
                case "German":
                    currentAttackTarget.hudMessage.Add("verpasst!", Color.white, 0);
                    break;
                case "Chinese":
                    currentAttackTarget.hudMessage.Add("错过!", Color.white, 0);
                    break;
            }
            currentAttackTarget.gameObject.SendMessage("PlayMissSound", SendMessageOptions.DontRequireReceiver);

            // When the target has cover from this enemy, 75% of misses give the cover's CellGo to
            // the projectile, but only if it has a coverToDestroy object.
            Cell coverCell = BattleManager.instance.CoverFrom(currentAttackTarget.currentCell, currentCell);
            if (coverCell.cover != Cover.None && Random.Range(0, 100F) < 75)
            {
                CellGo coverGo = BattleManager.instance.cellsGos[coverCell.x, coverCell.y];

                if (coverGo.coverToDestroy != null)
                    proj.coverToDestroy = coverGo;
            }

            yield return new WaitForSeconds(0.6F / GameManager.instance.gameSpeed);
        }

        yield return new WaitForSeconds(0.8F / GameManager.instance.gameSpeed);

        BattleManager.instance.FreeCamera();

        yield return new WaitForSeconds(0.7F / GameManager.instance.gameSpeed);

        Finish();
    }

    /// <summary>
    /// Starts a reaction shot; queue and target are passed on to
    /// BattleManager.EndEnemyOverwatchShoot when the shot is done.
    /// </summary>
    public void StartOverWatchShoot(List<EnemyAi> queue, BattleUnit overwatchTarget) {
        StartCoroutine(OverwatchShootRoutine(queue,overwatchTarget));
    }

    /// <summary>
    /// Uses the same hit, damage and miss rules as RangedAttackRoutine, but against
    /// overwatchTarget. It clears this enemy's overwatch first, leaves currentTurns alone, does not
    /// call Finish and does not break cover on a miss. currentBullet must be set, as it is
    /// instantiated without a check.
    /// </summary>
    public IEnumerator OverwatchShootRoutine(List<EnemyAi> queue, BattleUnit overwatchTarget) {
        anim.SetTrigger("attack");
        onOverwatch = false;
        if (overwatchEffect)
        {
            Destroy(overwatchEffect);
        }
        LookAt(overwatchTarget.currentCell);
        source.PlayOneShot(attackSound);
        BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, overwatchTarget.currentCell);
        yield return new WaitForSeconds(attackAnimationLength/ GameManager.instance.gameSpeed);
        
        float accCurrent = GetAccuracy(overwatchTarget.currentCell);
        if (Random.Range(0, 100F) < accCurrent && Random.Range(0, 100F) >= overwatchTarget.dodgeChance)
        {
            damageCompleted = false;

            if (currentMuzzleFire)
            {
                currentMuzzleFire.Play();
            }

            GameObject newBullet = Instantiate(currentBullet, spawnPoint.position, spawnPoint.rotation);
            newBullet.transform.LookAt(overwatchTarget.currentCell.worldPosition + new Vector3(0, 1.5F, 0));
            Projectile proj = newBullet.GetComponent<Projectile>();
            proj.isHit = true;
            proj.parent = this;
            proj.targetHit = overwatchTarget;

            while (!damageCompleted)
            {
                yield return new WaitForSeconds(0.05F);
            }

            int damageAdd = (int)(basicWeaponDamage * Random.Range(0.8F, 1.2F));
            if (Random.Range(0F, 100F) < critChance)
            {
                damageAdd = (int)(damageAdd * 1.5f);
                switch (Localization.language)
                {
                    case "English":
                        overwatchTarget.hudMessage.Add("CRITICAL!", Color.yellow, 0);
                        break;
                    case "Russian":
                        overwatchTarget.hudMessage.Add("КРИТ!", Color.yellow, 0);
                        break;
                    case "Chinese":
                        overwatchTarget.hudMessage.Add("危急!", Color.yellow, 0);
                        break;
                    case "French":
                        overwatchTarget.hudMessage.Add("critique!", Color.yellow, 0);
                        break;
                    case "German":
                        overwatchTarget.hudMessage.Add("kritisch!", Color.yellow, 0);
                        break;
                }
            }
            float diffDamKoef = 1;
            switch (GameManager.instance.isHardcore)
            {
                case -1:
                    diffDamKoef = 0.7F;
                    break;
                case 0:
                    diffDamKoef = 1F;
                    break;
                case 1:
                    diffDamKoef = 1.25F;
                    break;
                case 2:
                    diffDamKoef = 1.6F;
                    break;
            }
            damageAdd = (int)(damageAdd * diffDamKoef);
            overwatchTarget.Damage(damageAdd, this);
            yield return new WaitForSeconds(0.3F);
        }
        else
        {
            if (currentMuzzleFire)
            {
                currentMuzzleFire.Play();
            }

            GameObject newBullet = Instantiate(currentBullet, spawnPoint.position, spawnPoint.rotation);
            newBullet.transform.LookAt(overwatchTarget.currentCell.worldPosition + new Vector3(0, 1.5F, 0) + new Vector3(Random.Range(-2F, 2F), Random.Range(-2F, 2F), Random.Range(-2F, 2F)));

            Projectile proj = newBullet.GetComponent<Projectile>();
            proj.isHit = false;
            proj.parent = this;
            proj.targetHit = null;

            switch (Localization.language)
            {
                case "English":
                    overwatchTarget.hudMessage.Add("Miss!", Color.white, 0);
                    break;
                case "Russian":
                    overwatchTarget.hudMessage.Add("Промах!", Color.white, 0);
                    break;
                case "Chinese":
                    overwatchTarget.hudMessage.Add("错过!", Color.white, 0);
                    break;
                case "French":
                    overwatchTarget.hudMessage.Add("manqué!", Color.white, 0);
                    break;
                case "German":
                    overwatchTarget.hudMessage.Add("verpasst!", Color.white, 0);
                    break;
            }
            overwatchTarget.gameObject.SendMessage("PlayMissSound", SendMessageOptions.DontRequireReceiver);

            yield return new WaitForSeconds(1.2F / GameManager.instance.gameSpeed);
        }

        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.3F);
        // Reports completion to BattleManager with the same queue and target the shot was started
        // with.
        BattleManager.instance.EndEnemyOverwatchShoot(queue, overwatchTarget);
    }

    /// <summary>
    /// Melee strike: the attack animation, then separate miss and dodge rolls. The miss roll uses
    /// accuracyBasic alone, with no range, cover or height, and the dodge check is roll &lt;=
    /// dodgeChance. A hit uses the same damage steps as the ranged shot and spawns currentBullet
    /// 1.2 units above the target's cell if one is set.
    /// </summary>
    IEnumerator BasicAttackRoutine() {
        anim.SetTrigger("attack");
        
        if (currentMuzzleFire)
            currentMuzzleFire.Play();
        
        yield return new WaitForSeconds(attackAnimationLength / GameManager.instance.gameSpeed);
        source.PlayOneShot(attackSound);

        currentTurns = 0;

        // Dodge wins in the messages: when both rolls fail, the target shows Dodged rather than
        // Missed.
        bool isMissed = Random.Range(0F, 100F) > accuracyBasic;
        bool isDodged = Random.Range(0F, 100F) <= currentAttackTarget.dodgeChance;

        if (!isMissed && !isDodged)
        {
            int damageAdd = (int)(basicWeaponDamage * Random.Range(0.8F, 1.2F));
            if (Random.Range(0F, 100F) < critChance)
            {
                switch (Localization.language)
                {
                    case "English":
                        currentAttackTarget.hudMessage.Add("CRITICAL!", Color.yellow, 0);
                        break;
                    case "Russian":
                        currentAttackTarget.hudMessage.Add("КРИТ!", Color.yellow, 0);
                        break;
                    case "Chinese":
                        currentAttackTarget.hudMessage.Add("危急!", Color.yellow, 0);
                        break;
                    case "French":
                        currentAttackTarget.hudMessage.Add("critique!", Color.yellow, 0);
                        break;
                    case "German":
                        currentAttackTarget.hudMessage.Add("kritisch!", Color.yellow, 0);
                        break;
                }
                damageAdd = (int)(damageAdd * 1.5F);
            }
            if (currentBullet)
                Instantiate(currentBullet, currentAttackTarget.currentCell.worldPosition + new Vector3(0, 1.2F, 0), Quaternion.identity);

            float diffDamKoef = 1;
            switch (GameManager.instance.isHardcore)
                {
                case -1:
                    diffDamKoef = 0.7F;
                    break;
                case 0:
                    diffDamKoef = 1F;
                    break;
                case 1:
                    diffDamKoef = 1.25F;
                    break;
                case 2:
                    diffDamKoef = 1.6F;
                    break;
            }
            damageAdd = (int)(damageAdd * diffDamKoef);
            currentAttackTarget.Damage(damageAdd, this);
        }
        else
        {
            if (!isDodged)
            {
                switch (Localization.language)
                {
                    case "English":
                        currentAttackTarget.hudMessage.Add("Missed!", Color.white, 0);
                        break;
                    case "Russian":
                        currentAttackTarget.hudMessage.Add("Промах!", Color.white, 0);
                        break;
                    case "French":
                        currentAttackTarget.hudMessage.Add("manqué!", Color.white, 0);
                        break;
                    case "German":
                        currentAttackTarget.hudMessage.Add("verpasst!", Color.white, 0);
                        break;
                    case "Chinese":
                        currentAttackTarget.hudMessage.Add("错过!", Color.white, 0);
                        break;
                }
                currentAttackTarget.gameObject.SendMessage("PlayMissSound", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                switch (Localization.language)
                {
                    case "English":
                        currentAttackTarget.hudMessage.Add("Dodged!", Color.white, 0);
                        break;
                    case "Russian":
                        currentAttackTarget.hudMessage.Add("Уклонился!", Color.white, 0);
                        break;
                    case "French":
                        currentAttackTarget.hudMessage.Add("esquivé!", Color.white, 0);
                        break;
                    case "German":
                        currentAttackTarget.hudMessage.Add("ausgewichen!", Color.white, 0);
                        break;
                    case "Chinese":
                        currentAttackTarget.hudMessage.Add("回避!", Color.white, 0);
                        break;
                }
                currentAttackTarget.anim.SetTrigger("dodge");
                // A melee-defending target must be a BattleCharacter, or the cast throws. The
                // routine waits for the target's MeleeAttackDefense coroutine to finish before the
                // turn ends.
                if (currentAttackTarget.meleeDefending) {
                    BattleCharacter defender = (BattleCharacter)currentAttackTarget;

                    yield return defender.StartCoroutine(defender.MeleeAttackDefense(currentCell));

                }
            }
        }
        // Waits the animation length again plus 0.8 seconds, both scaled by gameSpeed, before
        // Finish.
        yield return new WaitForSeconds(attackAnimationLength / GameManager.instance.gameSpeed);
        yield return new WaitForSeconds(0.8F / GameManager.instance.gameSpeed);
        Finish();
    }

    /// <summary>
    /// Applies incoming damage. An invincible unit only shows a message and takes nothing.
    /// Otherwise the base handler runs, armor reduces the amount, the health bar updates, the enemy
    /// turns Aggressive, and it either dies or plays a hurt sound; any overwatch is cancelled
    /// either way.
    /// </summary>
    public override void Damage(int amount, BattleUnit attacker)
    {
        if (invincible)
        {
            switch (Localization.language)
            {
                case "English":
                    hudMessage.Add("invincible", Color.white, 0);
                    break;
                case "Russian":
                    hudMessage.Add("неуязвим", Color.white, 0);
                    break;
                case "Chinese":
                    hudMessage.Add("不可战胜的", Color.white, 0);
                    break;
                case "French":
                    hudMessage.Add("invincible", Color.white, 0);
                    break;
                case "German":
                    hudMessage.Add("unbesiegbar", Color.white, 0);
                    break;
            }
            return;
        }
        base.Damage(amount, attacker);

        int damage = amount;
        int armorAbsorbed = 0;
        if (armor > 0) {
            // Armor takes off 2% of the amount per point plus 0.1, and the result is never below
            // 1: 20 damage against armor 3 loses 1.3 and deals (int)18.7 = 18. The absorbed
            // percentage shown is computed separately as armor * 2 + 10, which is 16 here.
            damage = (int)Mathf.Max(1, (amount - (amount * armor * 0.02F + 0.1F)));
            armorAbsorbed = (armor * 2 + 10);
        }

        hudMessage.Add(damage, Color.red, 0);
        // The absorbed text needs armor above 0 and appears at most every 0.1 seconds, so hits in
        // quick succession show it only once.
        if (armor > 0 && Time.time > lastcombatText)
        {
            lastcombatText = Time.time + 0.1F;
            switch (Localization.language)
            {
                case "English":
                    hudMessage.Add(armorAbsorbed + "% absorbed by armor", Color.grey, 0);
                    break;
                case "Russian":
                    hudMessage.Add(armorAbsorbed + "% поглощено броней", Color.grey, 0);
                    break;
                case "French":
                    hudMessage.Add(armorAbsorbed + "% est absorbé par l'armure", Color.grey, 0);
                    break;
                case "German":
                    hudMessage.Add(armorAbsorbed + "% werden von der Rüstung absorbiert", Color.grey, 0);
                    break;
                case "Chinese":
                    hudMessage.Add(armorAbsorbed + " 盔甲", Color.grey, 0);
                    break;
            }
        }
        // Health never goes below 0, and exactly 0 triggers Death.
        currentHealth = Mathf.Max(0, currentHealth - damage);
        healthBar.value = (float)currentHealth / (float)maxHealth;
        // Any hit that gets past invincibility makes the enemy Aggressive, which alerts enemies
        // within 15 units if it was not Aggressive yet.
        ChangeState(EnemyState.Aggressive);

        if (currentHealth == 0)
        {
            Death();
        }
        else
        {
            if (hurtSounds.Length > 0)
            {
                source.PlayOneShot(hurtSounds[Random.Range(0, hurtSounds.Length)]);
            }
        }

        onOverwatch = false;
        if (overwatchEffect)
        {
            Destroy(overwatchEffect);
        }
    }

    /// <summary>
    /// Marks the enemy dead and removes it from stageEnemies before CheckForEnemies runs, so that
    /// check no longer counts it. It then frees its cell, grants experience and kill counts,
    /// switches its death objects, alerts nearby enemies, may roll rare loot, removes the aura
    /// bonuses it gave, runs deathAbility and base.Death, and unlocks any boss achievement before
    /// clearing effect visuals and shockers.
    /// </summary>
    public override void Death() {
        if (deathSounds.Length > 0)
        {
            source.PlayOneShot(deathSounds[Random.Range(0, deathSounds.Length)]);
        }
        selectionEffect.SetActive(false);
        isDead = true;
        BattleManager.instance.stageEnemies.Remove(this);
        BattleManager.instance.addedExp += expReward;
        BattleManager.instance.enKilledThisBattle++;
        // The cell becomes walkable again so other units can path through it.
        currentCell.content = CellContent.Walkable;
        currentCell.unit = null;
        anim.SetBool("isDead", true);

        BattleManager.instance.CheckForEnemies();
        GameManager.instance.enemiesKilled++;

        StartCoroutine(WaitBef());
        for (int i = 0; i < deathActivateGos.Length; i++) {
            deathActivateGos[i].SetActive(true);
        }

        for (int i = 0; i < deathDeactivateGos.Length; i++)
        {
            deathDeactivateGos[i].SetActive(false);
        }

        Destroy(bar);
        // Dying alerts enemies within 15 units if this one was not Aggressive yet; it is already
        // off stageEnemies, so the cascade does not come back to it.
        ChangeState(EnemyState.Aggressive);
        if (isRare) {
            StartCoroutine(waitBeforeAddLoot());
        }
        // Aura bonuses given by this carrier are taken back from everyone still tracked.
        for (int i = 0; i < auraAffected.Count; i++) {
            RemoveAuraBonus(auraAffected[i]);
        }
        auraAffected.Clear();
        if (rareEfCreated) {
            Destroy(rareEfCreated);
        }
        if (overwatchEffect) {
            Destroy(overwatchEffect);
        }

        if (deathAbility != null) {
            deathAbility();
        }

        base.Death();
        switch (bossAchievement) {
            case 1:
                SteamManager.Instance.GetAchievement(7);
                break;
            case 2:
                SteamManager.Instance.GetAchievement(8);
                break;
            case 3:
                SteamManager.Instance.GetAchievement(9);
                break;
            default:
                break;
        }
        // Destroys each remaining effect's visual and empties the list without calling
        // RemoveEffect, so the accuracy and damage changes from those effects stay on the dead
        // unit.
        for (int i = 0; i < effects.Count; i++) {
            if (effects[i].associatedSpecEffect) {
                Destroy(effects[i].associatedSpecEffect);
            }
        }
        effects.Clear();

        // Any attached shockers are sent away and the list is emptied.
        if (AssignedShockers.Count > 0) {
            for (int i = 0; i < AssignedShockers.Count; i++) {
                AssignedShockers[i].FlyAway();
            }
            AssignedShockers.Clear();
        }
    }

    /// <summary>
    /// After 0.4 seconds, rolls 0, 1 or 2 loot draws (the integer upper bound 3 is excluded), and 0
    /// gives nothing. Each draw is 60% credits, 6 to 9 added to currentMoney with the label
    /// updated; otherwise a random item goes into BattleManager.loot and its name is shown.
    /// </summary>
    IEnumerator waitBeforeAddLoot() {
        yield return new WaitForSeconds(0.4F);
        int rolls = Random.Range(0, 3);
        if (rolls == 0) {
            yield break;
        }


        for (int i = 0; i < rolls; i++) {
            if (Random.Range(0, 100F) < 60F)
            {
                int credits = Random.Range(6, 10);
                GameManager.instance.currentMoney += credits;
                GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
                // Credit text appears only in English and Russian, but the money is added in every
                // language.
                switch (Localization.language)
                {
                    case "English":
                        hudMessage.Add("+" + credits + " credits", Color.white, 0);
                        InterfaceManager.instance.effectAppliedPopup.Add("+" + credits + " credits", Color.white, 0);
                        break;
                    case "Russian":
                        hudMessage.Add("+" + credits + " кредитов", Color.white, 0);
                        InterfaceManager.instance.effectAppliedPopup.Add("+" + credits + " кредитов", Color.white, 0);
                        break;
                }
            }
            else {
                GameManager.InventoryItem item = GameManager.instance.GetRandomItem(-1);
                BattleManager.instance.loot.Add(item);
                switch (item.type)
                {
                    case GameManager.InvItemType.weapon:
                        // hudMessage gets the weapon data object itself and the popup gets its
                        // name. German shows no text for weapons or equipment, while armor names
                        // show in every language.
                        switch (Localization.language)
                        {
                            case "English":
                                hudMessage.Add(Character.weaponsData[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].name, Color.white, 0);
                                break;
                            case "Russian":
                                hudMessage.Add(Character.weaponsData[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].rusName, Color.white, 0);
                                break;
                            case "French":
                                hudMessage.Add(Character.weaponsData[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].name, Color.white, 0);
                                break;
                            case "Chinese":
                                hudMessage.Add(Character.weaponsData[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].name, Color.white, 0);
                                break;
                        }
                        break;
                    case GameManager.InvItemType.armor:
                        hudMessage.Add(Character.GetArmor(item.dataId, item.isHelmet, item.armorArchetype).name, Color.white, 0);
                        InterfaceManager.instance.effectAppliedPopup.Add(Character.GetArmor(item.dataId, item.isHelmet, item.armorArchetype).name, Color.white, 0);
                        break;
                    case GameManager.InvItemType.secondaryEquip:
                        switch (Localization.language)
                        {
                            case "English":
                                hudMessage.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 0);
                                break;
                            case "Russian":
                                hudMessage.Add(GameManager.instance.equipmentNamesRus[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNamesRus[item.dataId], Color.white, 0);
                                break;
                            case "French":
                                hudMessage.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 0);
                                break;
                            case "Chinese":
                                hudMessage.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 0);
                                break;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the floating text object two seconds after death; in Survival mode the body is also
    /// destroyed two minutes after that, otherwise it stays.
    /// </summary>
    IEnumerator WaitBef() {
        yield return new WaitForSeconds(2);
        if (hudMessage)
            Destroy(hudMessage.gameObject);
        if (GameManager.instance.gameMode == GameManager.GameMode.Survival) {
            yield return new WaitForSeconds(2 * 60);
            Destroy(gameObject);
        }

    }


    /// <summary>
    /// Ends this enemy's turn without acting: clears the camera centre, hides the selection marker,
    /// sets currentTurns to 0 and calls EnemyTurn. It does nothing while BattleManager.haveControl
    /// is set.
    /// </summary>
    public virtual void SkipTurn() {
        if (BattleManager.instance.haveControl) { return; }
        BattleManager.instance.cameraScript.centerVector = null;
        selectionEffect.SetActive(false);
        currentTurns = 0;
        BattleManager.instance.EnemyTurn();
    }

    /// <summary>
    /// Runs StartTurn again when a move ends with turns left over.
    /// </summary>
    public virtual void Continue()
    {
        StartTurn();
    }

    /// <summary>
    /// Ends the turn after an action. It does not reset currentTurns or the camera centre and does
    /// not check haveControl, the way SkipTurn does.
    /// </summary>
    public virtual void Finish() {
        selectionEffect.SetActive(false);        
        BattleManager.instance.EnemyTurn();
    }

    /// <summary>
    /// Sets the transform's yaw from enemyRotation in 45-degree steps: UpLeft 0, Up 45, UpRight 90,
    /// Right 135, DownRight 180, Down 225, DownLeft 270, Left 315.
    /// </summary>
    public void RotationToAngle() {
        switch (enemyRotation) {
            case EnemyRotation.UpLeft:
                tr.eulerAngles = new Vector3(0, 0, 0);
                break;
            case EnemyRotation.UpRight:
                tr.eulerAngles = new Vector3(0, 90, 0);
                break;
            case EnemyRotation.DownRight:
                tr.eulerAngles = new Vector3(0, 180, 0);
                break;
            case EnemyRotation.DownLeft:
                tr.eulerAngles = new Vector3(0, 270, 0);
                break;
            case EnemyRotation.Up:
                tr.eulerAngles = new Vector3(0, 45, 0);
                break;
            case EnemyRotation.Right:
                tr.eulerAngles = new Vector3(0, 135, 0);
                break;
            case EnemyRotation.Down:
                tr.eulerAngles = new Vector3(0, 225, 0);
                break;
            case EnemyRotation.Left:
                tr.eulerAngles = new Vector3(0, 315, 0);
                break;
        }
    }
    /// <summary>
    /// Reverse of RotationToAngle: the yaw divided by 45, rounded and wrapped into 0–7, so 100
    /// degrees gives 2 and 350 gives 8, which wraps to 0. The index is cast straight to
    /// EnemyRotation, so the round trip holds only when the enum's numeric order matches those
    /// 45-degree steps.
    /// </summary>
    public void AngleToRotation() {
        int rotationIndex = (int)Mathf.Repeat(Mathf.RoundToInt(tr.rotation.eulerAngles.y / 45F), 8);
        enemyRotation = (EnemyRotation)rotationIndex;
    }

    /// <summary>
    /// A player character, or a neutral that is aggressive, counts as seen when a raycast from the
    /// cell GetCoverShootingCell picks ends on the target's cell and the target is less than 24
    /// world units away. The result is stored in currentSeen and returned; an empty array means
    /// nothing is seen.
    /// </summary>
    public BattleUnit[] SeeEnemies() {
        List<BattleUnit> result = new List<BattleUnit>();

        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
            Cell rayHitCell = BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(currentCell, BattleManager.instance.currentCharacters[i].currentCell), BattleManager.instance.currentCharacters[i].currentCell);
            if (rayHitCell == BattleManager.instance.currentCharacters[i].currentCell && Vector3.Distance(BattleManager.instance.currentCharacters[i].currentCell.worldPosition, currentCell.worldPosition) < 24) {
                result.Add(BattleManager.instance.currentCharacters[i]);
            }
        }

        for (int i = 0; i < BattleManager.instance.neutralTargets.Count; i++) {
            if (BattleManager.instance.neutralTargets[i].isAggro) {
                Cell rayHitCell = BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(currentCell, BattleManager.instance.neutralTargets[i].currentCell), BattleManager.instance.neutralTargets[i].currentCell);
                if (rayHitCell == BattleManager.instance.neutralTargets[i].currentCell && Vector3.Distance(BattleManager.instance.neutralTargets[i].currentCell.worldPosition, currentCell.worldPosition) < 24) {
                    result.Add(BattleManager.instance.neutralTargets[i]);
                }
            }
        }
        
        if (result.Count == 0 && state == EnemyState.Aggressive) {
            currentSeen = BattleManager.instance.currentCharacters.ToArray();
        }

        // currentSeen ends up holding exactly the units found in this call.
        currentSeen = result.ToArray();
        return (result.ToArray());
    }

    /// <summary>
    /// Resets the path index, starts the run animation and starts the movement coroutine for the
    /// given path.
    /// </summary>
    public virtual void Move(Cell[] path) {
        currentPathPoint = 0;
        anim.SetBool("isRunning", true);
        StartCoroutine(MoveRoutine(path));
    }

    /// <summary>
    /// Walks the path one cell at a time, one step per physics update. Reaching a cell moves cell
    /// ownership, runs the player overwatch and area-effect checks, and advances to the next cell;
    /// the last cell, or entering an area effect, ends the move and decides what follows. A
    /// 20-second limit ends the move with Finish whatever state it is in.
    /// </summary>
    public IEnumerator MoveRoutine(Cell[] path) {
        float timeBreak = Time.time + 20;
        float curSpeed = runSpeed;
        bool patrolRun = false;

        if (state == EnemyState.Patrolling) {
            patrolRun = true;
        }

        while (true) {
            if (Time.time > timeBreak) {
                Finish();
                break;
            }

            // A patrol move stops here without calling Finish.
            if (patrolRun && patrolsuddenBreak) break;
            // While onOWBreak is set, the loop only yields, so the walk pauses until the flag
            // clears; a death during the pause ends the move.
            if (!onOWBreak && !isDead)
            {
                if (currentPathPoint >= path.Length) {
                    Finish();
                    break;
                }
                if (Vector3.Distance(tr.position, path[currentPathPoint].worldPosition) > 0.1F)
                {
                    // Speed is per second and scaled by gameSpeed. Turning lerps toward the flat
                    // direction of travel, and enemyRotation is kept in step with it.
                    tr.position = Vector3.MoveTowards(tr.position, path[currentPathPoint].worldPosition, curSpeed * Time.deltaTime * GameManager.instance.gameSpeed);
                    Quaternion desiredAngle = Quaternion.LookRotation(path[currentPathPoint].worldPosition - tr.position);
                    desiredAngle.eulerAngles = new Vector3(0, desiredAngle.eulerAngles.y, 0);
                    tr.rotation = Quaternion.Lerp(tr.rotation, desiredAngle, rotationSpeed * Time.deltaTime);
                    AngleToRotation();
                    if (Time.time > lastFootstep && footsteps.Length > 0) {
                        lastFootstep = Time.time + footstepsCooldown;
                        source.PlayOneShot(footsteps[Random.Range(0, footsteps.Length)]);
                    }
                }
                else
                {
                    // Within 0.1 units the enemy claims the cell: the old one is freed and the new
                    // one is marked Enemy with this unit, before the overwatch and area checks
                    // react to the new position.
                    currentCell.content = CellContent.Walkable;
                    currentCell.unit = null;

                    currentCell = path[currentPathPoint];
                    currentCell.content = CellContent.Enemy;
                    currentCell.unit = this;
                    BattleManager.instance.CheckPlayerOverwatch(this);
                    bool enteredAoe = BattleManager.instance.CheckAreaEffectEntering(currentCell, this);

                    // Entering an area effect ends the move at this cell even if path cells
                    // remain.
                    if (currentPathPoint < path.Length - 1 && !enteredAoe)
                    {
                        currentPathPoint++;

                        // The jump animation plays for a step up of exactly one level, or for any
                        // step down.
                        if (path[currentPathPoint].level == path[currentPathPoint - 1].level + 1)
                        {
                            anim.SetTrigger("Jump");
                        }

                        if (path[currentPathPoint].level < path[currentPathPoint - 1].level)
                        {
                            anim.SetTrigger("Jump");
                        }

                        // A patrol checks its senses on every step and stops as soon as it turns
                        // Aggressive; Finish is not called while an overwatch break is in
                        // progress.
                        if (patrolRun) {
                            CheckSenses();
                            if (state == EnemyState.Aggressive) {
                                anim.SetBool("isRunning", false);
                                if (!onOWBreak)
                                {
                                    Finish();
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Releases the reserved cover only when the move ended on that cell.
                        if (plannedCover != null) {
                            if (currentCell == plannedCover) {
                                BattleManager.instance.plannedCovers.Remove(plannedCover);
                                plannedCover = null;
                            }
                        }
                        path = null;
                        anim.SetBool("isRunning", false);
                        RotationToAngle();
                        CheckSenses();
                        // Turns left over continue with StartTurn; otherwise a melee enemy that
                        // can rush attacks at once when its target is 1 or less away and it is
                        // Aggressive, and in every other case the turn ends.
                        if (currentTurns > 0)
                        {
                            Continue();
                        }else if (isMelee && canMeleeRush && currentAttackTarget != null && BattleManager.instance.GetDistance(currentCell, currentAttackTarget.currentCell) <= 1 && state == EnemyState.Aggressive) {
                            BasicAttack();
                        }
                        else { Finish(); }
                        break;
                    }
                }
            }
            else if (isDead) {
                Finish();
                break;
            }
            // Patrol speed replaces runSpeed from the second frame on: 20 while hidden in fog, 5
            // while visible.
            if (state == EnemyState.Patrolling) {
                if (invisible) {
                    curSpeed = 20;
                } else {
                    curSpeed = 5;
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Adds the effect's accuracy and damage changes on top of the base handling and announces
    /// them; RemoveEffect subtracts the same fields, so each effect must be removed once for every
    /// time it was added. French and German use the English text.
    /// </summary>
    public override void AddEffect(Effect effect)
    {
        base.AddEffect(effect);
        accuracyBasic += effect.accuracyAdd;
        basicWeaponDamage += effect.damageAdd;

        switch (Localization.language)
        {
            case "English":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " is affected by " + effect.name, Color.white, 2);
                break;
            case "Russian":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " под эффектом " + effect.name, Color.white, 2);
                break;
            case "French":
            case "German":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " is affected by " + effect.name, Color.white, 2);
                break;
            case "Chinese":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " 士兵已受到影响 " + effect.name, Color.white, 2);
                break;
        }
    }

    /// <summary>
    /// Reverses AddEffect's accuracy and damage changes and announces that the effect has ended.
    /// </summary>
    public override void RemoveEffect(Effect effect)
    {
        base.RemoveEffect(effect);
        accuracyBasic -= effect.accuracyAdd;
        basicWeaponDamage -= effect.damageAdd;

        switch (Localization.language)
        {
            case "English":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " is no longer affected by " + effect.name, Color.white, 2);
                break;
            case "Russian":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " больше не под эффектом " + effect.name, Color.white, 2);
                break;
            case "French":
            case "German":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " is no longer affected by " + effect.name, Color.white, 2);
                break;
            case "Chinese":
                InterfaceManager.instance.effectAppliedPopup.Add(enemyName + " 士兵不再受影响 " + effect.name, Color.white, 2);
                break;
        }
    }

    /// <summary>
    /// After the base effect check, a living enemy is shocked once by each assigned shocker; a dead
    /// one sends all of them away and clears the list.
    /// </summary>
    public override void CheckEffects()
    {
        base.CheckEffects();
        if (AssignedShockers.Count > 0)
        {
            if (isDead)
            {
                for (int i = 0; i < AssignedShockers.Count; i++)
                {
                    AssignedShockers[i].FlyAway();
                }
                AssignedShockers.Clear();
            }
            else
            {
                for (int i = 0; i < AssignedShockers.Count; i++)
                {
                    AssignedShockers[i].Shock();
                }
            }
        }
    }
}
