using UnityEngine;

/// <summary>
/// A timed buff or debuff held in BattleUnit.effects. AddEffect adds the stat bonuses and stamps
/// addedTurn; RemoveEffect takes them off again once currentTurn passes addedTurn + duration.
/// Mod files store the fields in the order declared here, from duration to removedWithDamage.
/// </summary>
[System.Serializable]
public class Effect
{
	public int duration;
	public int healOnTurn;
	public int damageOnTurn;
	public int armorAdd;
	public int speedAdd;
	public int damageAdd;
	public int accuracyAdd;
	public int dodgeAdd;
	public string name;
	public bool stun;
	public bool invincibility;
	public bool oneAtATime;
	public bool removedWithDamage;

	public int addedTurn;
	public GameObject associatedSpecEffect;
}
