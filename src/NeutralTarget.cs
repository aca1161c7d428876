/*
 * Base for neutral battle units. Start begins Activate, which after half a second registers the
 * unit in neutralTargets and claims its grid cell; Death undoes that registration and frees the
 * cell. CheckAggro and StartTurn are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections;

public class NeutralTarget : BattleUnit {
	public string objectName;
	public string objectDescription;
    public string nameRus;
    public string descriptionRus;
    public string nameChinese;
    public string descriptionChinese;
    public string objectNameFr;
    public string objectNameGer;
    public string descriptionFr;
    public string descriptionGer;
	public bool isAggro;
	
	float lastCheck;
	
	public virtual void Start()
	{
		// An Animator assigned in the inspector is kept; only a missing one is looked up.
		if (!anim)
		{
			anim = GetComponent<Animator>();
		}
		StartCoroutine(Activate());
	}
	
	public virtual IEnumerator Activate()
	{
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.neutralTargets.Add(this);
		currentCell = BattleManager.instance.GetCell(transform.position);
		currentCell.content = CellContent.Enemy;
		currentCell.unit = this;
		CreateHudText();
	}

	public virtual void CheckAggro()
	{
	}
	
	public override void Damage (int amount, BattleUnit attacker)
	{
		base.Damage(amount, attacker);
	}
	
	public override void Death()
	{
		selectionEffect.SetActive(false);
		isDead = true;
		BattleManager.instance.neutralTargets.Remove(this);
		currentCell.content = CellContent.Walkable;
		currentCell.unit = null;
	}
	
	public virtual void Update()
	{
		// Fog visibility is refreshed at most once per second instead of every frame.
		if (Time.time > lastCheck)
		{
			lastCheck = Time.time + 1f;
			invisible = BattleManager.instance.fowScript.IsInFog(transform.position, 0.5f);
		}
	}
	
	public virtual void StartTurn()
	{
	}
}
